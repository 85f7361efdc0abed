/*
 * Shows one account's details in a DataGrid and lets a logged-in 考生 message the 导师 being viewed.
 * Page_Load accepts either role and looks up Request["id"] among approved 导师. If none matches, it
 * shows the viewer's own 考生 row, and then, as when viewing oneself, hides the send controls. The
 * grid's edit command stores a non-blank message in 留言.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Exam
{
	/// <summary>
	/// Status 的摘要说明。
	/// </summary>
	public class Status :System.Web.UI.Page
	{
		 System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
			try
				{
					UserCK checkStu,checkTch;
					checkStu=new UserCK("考生",Request.Cookies["Nm"].Value.ToString(),Session["Pwd"].ToString());
					checkTch=new UserCK("导师",Request.Cookies["Nm"].Value.ToString(),Session["Pwd"].ToString());
					// Both checks are needed because LogCK tests one table at a time, and either
					// role passes.
					if ( checkStu.LogCK()==false&&checkTch.LogCK()==false)Response. Redirect("Login.aspx");
				Session["身份"]=Request["aa"];
			string id=Request["id"];
			Label1.Text=HttpUtility.HtmlEncode(id)+"的个人信息";
		
			string sql0="select * from 导师 where id=@id and 审核='1'";
			System.Data.SqlClient.SqlDataAdapter myCommand;
			myCommand=new SqlDataAdapter(sql0,myConnection);
			// A missing id is queried as an empty string and so matches no 导师 row.
			myCommand.SelectCommand.Parameters.AddWithValue("@id",id==null?"":id);
			
			myConnection.Open();
			DataSet myDataSet=new DataSet();
			myCommand.Fill(myDataSet,"考生");
			int showSend=1;
			// With no match, the same adapter and @id parameter are reused with the viewer's
			// cookie name, filling the same table name.
			if(myDataSet.Tables["考生"].Rows.Count==0)
			{
				Label1.Text=Request.Cookies["Nm"].Value.ToString()+"的个人信息";
				showSend=0;
				sql0="select * from 考生 where id=@id and 审核='1'";
				myCommand.SelectCommand.CommandText=sql0;
				myCommand.SelectCommand.Parameters["@id"].Value=Request.Cookies["Nm"].Value.ToString();
				myCommand.Fill(myDataSet,"考生");
			}
			DataGrid1.DataSource=myDataSet;
			DataGrid1.DataBind();
			myConnection.Close();
			if(id==Request.Cookies["Nm"].Value.ToString())showSend=0;
			// If no row was bound, Items[0] throws and the catch sends the user to Login.aspx.
			if(showSend==0)
			{((Label)DataGrid1.Items[0].FindControl("Label6")).Visible=false;
				((Button)DataGrid1.Items[0].FindControl("Button1")).Visible=false;
				((TextBox)DataGrid1.Items[0].FindControl("TextBox2")).Visible=false;
			}
				}
				catch
				{myConnection.Close();
				Response.Redirect("Login.aspx");
				}
				
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.DataGrid1.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_CancelCommand);
			this.DataGrid1.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_EditCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void DataGrid1_CloseCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			Response.Write("<script language='javascript'>window.close()</script>");
		}

		private void DataGrid1_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			Response.Write("<script language='javascript'>window.close()</script>");
		}

		private void DataGrid1_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(Session["导师名"]!=null)
			{
				String	getContent=((TextBox)e.Item.FindControl("TextBox2")).Text;
				String getTeacher=Request["id"];

			}

			else
				if(((TextBox)e.Item.FindControl("TextBox2")).Text.Trim()!="")
			{
				// Reached only when Session["导师名"] is null and the text is not blank; blank text
				// sends nothing.
				String	getContent=((TextBox)e.Item.FindControl("TextBox2")).Text;
				
				string getTeacher=Request["id"];
				string getStu=Request.Cookies["Nm"].Value.ToString();
			
				string sql2="select * from 考生 where id=@stu and 审核='1'";

				System.DateTime myDateTime=System.DateTime.Now; 

				myConnection.Open();
				try
				{
				System.Data.SqlClient.SqlCommand myCommand2=new System.Data.SqlClient.SqlCommand(sql2,myConnection);
				myCommand2.Parameters.AddWithValue("@stu",getStu);
				System.Data.SqlClient.SqlDataReader myReader=myCommand2.ExecuteReader();
				// Read's result is not checked. GetString(3) takes the fourth column of the
				// sender's approved row as the stored name, and a missing row throws there, after
				// which finally closes the connection.
				myReader.Read();
				string getName=myReader.GetString(3);
				myReader.Close();
				
				// The command is reused, so @stu stays attached. The insert relies on 留言's column
				// order: time, teacher id, student id, name, content.
				myCommand2.CommandText="insert into 留言 values (@time,@teacher,@stu,@name,@content)";
				myCommand2.Parameters.AddWithValue("@time",myDateTime.ToString());
				myCommand2.Parameters.AddWithValue("@teacher",getTeacher==null?"":getTeacher);
				myCommand2.Parameters.AddWithValue("@name",getName);
				myCommand2.Parameters.AddWithValue("@content",getContent);
				myCommand2.ExecuteNonQuery();
				}
				finally
				{
				myConnection.Close();
				}
				// These scripts are written only when the insert succeeded, since an exception
				// skips them.
				Response.Write("<script language='javascript'>alert('发送成功!')</script>");
				Response.Write("<script language='javascript'>window.close()</script>");

				((TextBox)e.Item.FindControl("TextBox2")).Text="";
				}
			
		}
	}
}
