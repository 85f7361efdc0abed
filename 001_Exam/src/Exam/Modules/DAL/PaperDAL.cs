/*
 * Reads and writes rows of the Paper table through SqlHelper, using the conn_Default connection
 * string from appSettings for every call. Public methods wrap private SQL methods that bind values
 * through MakeParameter. Reads turn each row into a PaperInfo and add the question count and total
 * score obtained from pqDAL. InputText is a separate helper that escapes quotes and angle brackets
 * in user text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Configuration;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Microsoft.ApplicationBlocks.Data;

namespace Exam.Modules.DAL
{
	/// <summary>
	/// PaperDAL 的摘要说明。
	/// </summary>
	public class PaperDAL
	{
		private PaperQuestionDAL pqDAL = new PaperQuestionDAL();
		public PaperDAL()
		{
		
		}
		#region 定义paper类操作
		public  int insertPaperInfo(PaperInfo pi)
		{
			return SQLinsertPaperInfo(pi);
		}
		public void UpdatePaperInfo(PaperInfo pi)
		{
			SQLUpdatePaperInfo(pi);
		}
		public void DeletePaperInfo(string id)
		{
			SQLDeletePaperInfo(id);
		}
		/// <summary>
		/// items is appended verbatim after "select * from Paper ", e.g. " where founder='x'". No
		/// parameters are bound, so items may contain no @ placeholders.
		/// </summary>
		public ArrayList GetPaperInfo(string items)//获条件查询paper类的信息
		{
			return GetPaperInfo(items, new SqlParameter[0]);
		}

		private ArrayList GetPaperInfo(string items, SqlParameter[] parms)
		{
			ArrayList tpl=new ArrayList();
			// The reader stays open while pqDAL is called twice per row for the count and the
			// score, and it is closed only after the last row.
			SqlDataReader dr=SQLGetPaperInfo(items, parms);
			while(dr.Read())
			{
				PaperInfo dp=new PaperInfo();
				dp.Paper_id=dr["Paper_id"].ToString().Trim();
				dp.Paper_name=dr["Paper_name"].ToString().Trim();
				dp.Paper_time=dr["Paper_time"].ToString().Trim();
				dp.Subject_Id=dr["Subject_Id"].ToString().Trim();
				dp.founder=dr["founder"].ToString().Trim();
				dp.Paper_count =pqDAL.GetPaperQuestionIdsByPaperId(dp.Paper_id).Count.ToString();//获取试题总题数
				dp.Paper_score=pqDAL.GetScorebyPaperIDAndQuestionID(dp.Paper_id,"");//获取试卷总分值
				tpl.Add(dp);
			}
			dr.Close();
			return tpl;
		}
		
	
		
		public ArrayList GetPaperInfoBySubjectID(string id)
		{
			string items=" where Subject_id=@Subject_id ";
			return GetPaperInfo(items, new SqlParameter[] { MakeParameter("@Subject_id", id) });
		}
		public ArrayList GetPaperInfoByID(string id)
		{
			string items=" where Paper_id=@Paper_id ";
			return GetPaperInfo(items, new SqlParameter[] { MakeParameter("@Paper_id", id) });
		}
		

		

		//对输入special处理,判断输入内容事都屏蔽特殊字
		public string InputText(string inputString) 
		{ 
			StringBuilder retVal = new StringBuilder(); 

			// Null or empty input returns an empty string. Otherwise the text is trimmed, " < and
			// > become entities, and each single quote becomes a space, so "  a<b's  " gives
			// "a&lt;b s".
			if((inputString != null) && (inputString != String.Empty)) 
			{ 
				inputString = inputString.Trim(); 

				for (int i = 0; i < inputString.Length; i++) 
				{ 
					switch (inputString[i]) 
					{ 
						case '"': 
							retVal.Append("&quot;"); 
							break; 
						case '<': 
							retVal.Append("&lt;"); 
							break; 
						case '>': 
							retVal.Append("&gt;"); 
							break; 
						default: 
							retVal.Append(inputString[i]); 
							break; 
					} 
				} 
				retVal.Replace("'", " "); 
			} 
			return retVal.ToString(); 
		} 
		#endregion
		#region 定义paper类方法

		public string GetPaperNameByID(string id)
		{
			// An unknown id gives an empty list, so an empty name is returned.
			ArrayList Ap=GetPaperInfoByID(id);
			if(Ap.Count==0)
				return "";
			// When several rows share the id, only the first match is used.
			PaperInfo pi=(PaperInfo)Ap[0];
			return pi.Paper_name;
		}
		#endregion

		#region 执行SQL语句与存储过程
	
		/// <summary>
		/// A null value is sent as an empty string, so unset PaperInfo properties are written as ''
		/// rather than as null.
		/// </summary>
		private static SqlParameter MakeParameter(string name, string value)
		{
			return new SqlParameter(name, value == null ? "" : value);
		}

		private int SQLinsertPaperInfo(PaperInfo pi)
		{
			// The insert and SELECT @@IDENTITY run as one batch, so the returned scalar is the new
			// Paper_id, converted to int.
			string sql="insert into Paper(Paper_name,Paper_time,Subject_id,founder) values (@Paper_name,@Paper_time,@Subject_id,@founder);SELECT @@IDENTITY";
			SqlParameter[] parms=new SqlParameter[]{MakeParameter("@Paper_name",pi.Paper_name),MakeParameter("@Paper_time",pi.Paper_time),MakeParameter("@Subject_id",pi.Subject_Id),MakeParameter("@founder",pi.founder)};
			return Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],CommandType.Text,sql,parms));
		}


		private bool SQLUpdatePaperInfo(PaperInfo pi)
		{
			
			string strsql="update Paper set Paper_name=@Paper_name,Paper_time=@Paper_time, Subject_id=@Subject_id,founder=@founder "+ " where Paper_id=@Paper_id ";
			SqlParameter[] parms=new SqlParameter[]{MakeParameter("@Paper_name",pi.Paper_name),MakeParameter("@Paper_time",pi.Paper_time),MakeParameter("@Subject_id",pi.Subject_Id),MakeParameter("@founder",pi.founder),MakeParameter("@Paper_id",pi.Paper_id)};
			
			// The method returns true once ExecuteNonQuery returns. An unknown id updates nothing,
			// and errors surface as exceptions.
			SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],CommandType.Text,strsql,parms);
			return true;
		}
		
		
		private bool SQLDeletePaperInfo(string ID)
		{
			string strsql=" delete from Paper where Paper_id=@Paper_id ";
			SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],CommandType.Text,strsql,MakeParameter("@Paper_id",ID));
			return true;
		}

		/// <summary>
		/// The caller owns the returned reader and must close it, as GetPaperInfo does.
		/// </summary>
		private SqlDataReader SQLGetPaperInfo(string items, SqlParameter[] parms)
		{
			string strsql="select * from Paper "+items;
			return SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],CommandType.Text,strsql,parms);
		}
		#endregion

	}
}
