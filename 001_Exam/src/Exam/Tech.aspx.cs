/*
 * Serves the tutor's home page and holds Rows, the one-parameter query helper that Stu also calls;
 * Page_Load checks the login, stores two session values, then loads papers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
namespace Exam
{
	/// <summary>
	/// 导师首页：核对登录（cookie 中的用户名与会话中的密码），为 AddQ 记下导师名与课程，列出导师的试卷。
	/// </summary>
	public class Tech : System.Web.UI.Page
	{
		protected DataTable Papers;

		/// <summary>以参数 @p 查询 Exam 库，Tech 与 Stu 共用。</summary>
		internal static DataTable Rows(string sql, string p)
		{
			// The adapter opens and closes its own connection inside Fill, so none is kept open.
			SqlDataAdapter a = new SqlDataAdapter(sql, System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
			a.SelectCommand.Parameters.AddWithValue("@p", p);
			DataTable t = new DataTable(); a.Fill(t); return t;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			string nm = Request.Cookies["Nm"] == null ? null : Request.Cookies["Nm"].Value;
			if (!new UserCK("导师", nm, Session["Pwd"] as string).LogCK()) Response.Redirect("Login.aspx");
			DataRow me = Rows("select * from 导师 where id=@p", nm).Rows[0];
			Session["导师名"] = me["姓名"].ToString(); Session["课程一"] = me["课程一"].ToString();
			// Papers are matched on the tutor's name in 组卷人, not on the tutor's id.
			Papers = Rows("select 试卷ID,试卷名 from 考卷表 where 组卷人=@p", me["姓名"].ToString());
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
