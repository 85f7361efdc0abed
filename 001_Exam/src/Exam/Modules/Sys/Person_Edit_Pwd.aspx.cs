/*
 * Lets a user change a password by entering an id, the old password and a new one. All three
 * inputs pass through SqlVerification.ReplaceBadChar before reaching AdminExamDAL.UpdateStu. That
 * call's return value decides the message: 0 is reported as a wrong old password and only the
 * password boxes are cleared for a retry. Any other value is reported as success and every field
 * is cleared.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Exam.Modules.DAL;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// Person_Edit_Pwd 的摘要说明。
	/// </summary>
	public class Person_Edit_Pwd : System.Web.UI.Page
	{
		protected Config conn = new Config();
		private AdminExamDAL exDal = new AdminExamDAL();
		private SqlVerification sqlVer = new SqlVerification();

		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button btn_Return;
		protected System.Web.UI.WebControls.TextBox txt_Name;
		protected System.Web.UI.WebControls.TextBox User_Id;
		protected System.Web.UI.WebControls.TextBox txtOrdPwd;
		protected System.Web.UI.WebControls.TextBox txtNewPwd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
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
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
		}

		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			string  pid = sqlVer.ReplaceBadChar(User_Id.Text);
			string newpwd = sqlVer.ReplaceBadChar(txtNewPwd.Text);
			string ordpwd = sqlVer.ReplaceBadChar(txtOrdPwd.Text);

			// Only the new password must be non-empty, checked on the raw text; the id and old
			// password are passed on as entered.
			if(txtNewPwd.Text=="")
			{
				Response.Write("<Script>alert('请先输入新密码！！')</script>");
				return;
			}

			int isok=exDal.UpdateStu(pid,ordpwd,newpwd);

			// On failure the id is kept, so the user only has to retype both passwords.
			if(isok==0)
			{
				Response.Write("<script>alert('原始密码输入错误!');</script>");
				txtOrdPwd.Text="";
				txtNewPwd.Text="";
			}
			else
			{
				Response.Write("<script>alert('密码修改成功!');</script>");
				User_Id.Text="";
				txtNewPwd.Text="";
				txtOrdPwd.Text="";
			}
		}

		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			// The script runs in the browser after this postback completes and closes the window;
			// it is registered under an empty key.
			Page.RegisterStartupScript("","<script>window.close();</script>");
		}

	}
}
