/*
 * Picks a random set of distinct questions of one type and difficulty from the question bank,
 * filtered by course in CreatTitle or by 专业 in CreatTitle2. Each method loads every matching row
 * into a table named after the filter value. It throws when fewer rows exist than requested, then
 * copies randomly chosen rows into a schema-only clone until the count is reached. AddQ calls
 * CreatTitle once per question type.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace Exam
{
	/// <summary>
	/// CreatMark 的摘要说明
	/// </summary>
	public class CreatMark
	{
		public CreatMark()
		{
		}
		
		/// <summary>
		/// CreatTitle函数，用于随机从数据库中抽取一定难度的题目并组成一个数据集
		/// Cls:试题的提问形式(即选择题，多选题等等)
		/// Lis:试题的课程种类
		/// Lv:试题的难度
		/// Num:试题的数量
		/// Ds:部分试题的数据集
		/// DataSet CreatTitle(string Cls,string Lis,int Lv,int Num,DataSet Ds)
		/// </summary>
		/// <param name="Cls"></param>
		/// <param name="Lis"></param>
		/// <param name="Lv"></param>
		/// <param name="Num"></param>
		/// <param name="Ds"></param>
		/// <returns></returns>
		public DataSet CreatTitle(string Cls,string Lis,int Lv,int Num,DataSet Ds)
		{
			string SqlS;
			// Cls becomes the table name, so it must name an existing question table; course and
			// difficulty are parameters.
			SqlS = "select * from " + Cls + " where 课程=@Lis and 难度=@Lv";
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
			DataSet myDataSet=new DataSet();
			SqlDataAdapter myCommand = new SqlDataAdapter(SqlS,myConnection);
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lis", Lis == null ? "" : Lis));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lv", Lv.ToString()));
			myConnection.Open();
			try
			{
				myCommand.Fill(myDataSet,Lis);
			}
			catch
			{
				myConnection.Close();
				throw;
			}
			// The caller's Ds is discarded; Clone copies the table structure but no rows.
			Ds=myDataSet.Clone();

			//计算最大题库
			int rc=myDataSet.Tables[Lis].Rows.Count;
			// With 3 matching rows and Num 5, this throws before any drawing starts.
			if (rc < Num)
			{
				myConnection.Close();
				throw new ApplicationException("题库中的题目数量不足");
			}
			//随机题库
			Random ran=new System.Random();
			int Nm=0,j=0,i=0;
			DataRow Dr;
			while(j<Num)
			{
				Nm=0;
				Dr=Ds.Tables[Lis].NewRow();
				// Draws an index below rc and keeps the row only when no picked row has the same
				// first-column value. With rc 8 and Num 5, repeats are redrawn until five distinct
				// rows are held.
				int ss=ran.Next(rc);		
				for(int a=0;a<Ds.Tables[Lis].Rows.Count;a++)
				{
					if (Ds.Tables[Lis].Rows[a][0].ToString() == myDataSet.Tables[Lis].Rows[ss][0].ToString())
						Nm=1;
				}
				if (Nm==0)
				{
					for(i=0;i < myDataSet.Tables[Lis].Columns.Count;i++)
						Dr[i]=myDataSet.Tables[Lis].Rows[ss][i];
					Ds.Tables[Lis].Rows.Add(Dr);
					j++;
				}						
			}
			myConnection.Close();
			return Ds;
		}

		/// <summary>
		/// CreatTitle2函数，用于随机从数据库中抽取一定难度的题目并组成一个数据集
		/// Cls:试题的提问形式(即选择题，多选题等等)
		/// Lis:试题的专业
		/// Lv:试题的难度
		/// Num:试题的数量
		/// Ds:部分试题的数据集
		/// DataSet CreatTitle2(string Cls,string Lis,int Lv,int Num,DataSet Ds)
		/// </summary>
		/// <param name="Cls"></param>
		/// <param name="Lis"></param>
		/// <param name="Lv"></param>
		/// <param name="Num"></param>
		/// <param name="Ds"></param>
		/// <returns></returns>
		public DataSet CreatTitle2(string Cls,string Lis,int Lv,int Num,DataSet Ds)
		{
			string SqlS;
			// Same as CreatTitle except that the filter is on the 专业 column instead of 课程.
			SqlS = "select * from " + Cls + " where 专业=@Lis and 难度=@Lv";
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
			DataSet myDataSet=new DataSet();
			SqlDataAdapter myCommand = new SqlDataAdapter(SqlS,myConnection);
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lis", Lis == null ? "" : Lis));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lv", Lv.ToString()));
			myConnection.Open();
			try
			{
				myCommand.Fill(myDataSet,Lis);
			}
			catch
			{
				myConnection.Close();
				throw;
			}
			Ds=myDataSet.Clone();

			//计算最大题库
			int rc=myDataSet.Tables[Lis].Rows.Count;
			if (rc < Num)
			{
				myConnection.Close();
				throw new ApplicationException("题库中的题目数量不足");
			}
			//随机题库
			Random ran=new System.Random();
			int Nm=0,j=0,i=0;
			DataRow Dr;
			while(j<Num)
			{
				Nm=0;
				Dr=Ds.Tables[Lis].NewRow();
				int ss=ran.Next(rc);		
				for(int a=0;a<Ds.Tables[Lis].Rows.Count;a++)
				{
					if (Ds.Tables[Lis].Rows[a][0].ToString() == myDataSet.Tables[Lis].Rows[ss][0].ToString())
						Nm=1;
				}
				if (Nm==0)
				{
					for(i=0;i < myDataSet.Tables[Lis].Columns.Count;i++)
						Dr[i]=myDataSet.Tables[Lis].Rows[ss][i];
					Ds.Tables[Lis].Rows.Add(Dr);
					j++;
				}						
			}
			myConnection.Close();
			return Ds;
		}

	}
}
