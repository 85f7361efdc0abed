/*
 * Serves the candidate's home page: after the login check it loads the candidate's own row, every
 * paper and every approved tutor into protected fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
namespace Exam
{
	/// <summary>
	/// 考生首页：核对登录（cookie 中的用户名与会话中的密码），显示上次得分，链接试卷、自测和导师留言页。
	/// </summary>
	public class Stu : System.Web.UI.Page
	{
		protected DataTable Papers, Teachers;
		protected DataRow Me;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string nm = Request.Cookies["Nm"] == null ? null : Request.Cookies["Nm"].Value;
			// Redirect ends the response here, so the loads below run only for a checked user.
			if (!new UserCK("考生", nm, Session["Pwd"] as string).LogCK()) Response.Redirect("Login.aspx");
			Me = Tech.Rows("select * from 考生 where id=@p", nm).Rows[0];
			Papers = Tech.Rows("select 试卷ID,试卷名 from 考卷表", "");
			Teachers = Tech.Rows("select id,姓名 from 导师 where 审核='1'", "");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
