/*
 * Checks a login by counting rows in the table named by UserCls whose id and 密码 match and whose 审核
 * is '1'. LogCK returns true when the count is above zero.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Exam
{
	/// <summary>
	/// UserCK 的摘要说明。
	/// </summary>
	public class UserCK
	{
	
		public UserCK()
		{        
		}
		public UserCK(string UserCls,string Nm,string Pwd)
		{this.UserCls=UserCls;
		this.Nm=Nm;
		this.Pwd=Pwd;
		}
		private string UserCls;
		private string Nm;
		private string Pwd;
		
		public bool LogCK()
	    {
			
		
			using(SqlConnection Conn=new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]))
			{
			Conn.Open();
			string sql="select count(*) from "+UserCls+" where id=@id and 密码=@pwd and 审核='1'";
          SqlCommand myCommand=new SqlCommand(sql,Conn);
			// A null name or password is sent as an empty string.
			myCommand.Parameters.AddWithValue("@id",Nm==null?"":Nm);
			myCommand.Parameters.AddWithValue("@pwd",Pwd==null?"":Pwd);
		
		if((int)myCommand.ExecuteScalar()>0)
		{
			Conn.Close();
			return true;
					}
		else
		{Conn.Close();
			return false;}
			}
		}
	}
}
