/*
 * Reads rows of the Subject table and returns them as an ArrayList of SubjectInfo, with Subject_Id
 * and Name trimmed. The caller's items text is appended after the SELECT, so it must be a complete
 * SQL tail such as a where or order by clause; an empty string returns every subject.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Microsoft.ApplicationBlocks.Data;

namespace Exam.Modules.DAL
{
	public class SubjectDAL
	{
		public SubjectDAL()
		{
			
			
		}

		/// <summary>
		/// 通过sql条件语句返回科目信息列表
		/// </summary>
		/// <param name="items">sql条件语句</param>
		/// <returns></returns>
		
		public ArrayList GetSubjectInfo(string items)
		{
			ArrayList arrSub=new ArrayList();
			SqlDataReader dr = SQLGetSubjectInfo(items);
            while (dr.Read()) 
            {
                SubjectInfo subInfo = new SubjectInfo();
                subInfo.Subject_Id = dr["Subject_Id"].ToString().Trim();
                subInfo.Name = dr["Name"].ToString().Trim();
                arrSub.Add(subInfo);
            }
            // Closing the reader releases its connection.
            dr.Close();
            return arrSub;
		}
		#region 数据库函数

		private SqlDataReader SQLGetSubjectInfo(string items)
		{
            string selSql = "select * from Subject " + items;
			return SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],CommandType.Text,selSql);
		}


		#endregion	
	}
}
