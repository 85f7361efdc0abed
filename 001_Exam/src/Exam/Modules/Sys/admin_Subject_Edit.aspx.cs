/*
 * Adds or edits one Subject row, holding its name and ExamTime. An "id" in the query string loads
 * the existing row on the first request and turns the save into an UPDATE; without one the save is
 * an INSERT. Both save and return end at Admin_Subject.aspx.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// admin_Subject_Edit 的摘要说明。
	/// </summary>
	public class admin_Subject_Edit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox Name;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button btn_Return;
		protected Config conn=new Config();
		protected System.Web.UI.WebControls.TextBox ExamTime;

		public void Page_Load(object src, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Init_Prop();
				Init_Data();				
			}
		}

		private void Init_Prop()
		{
			conn.CtrlAttributes(new Control[]{btn_Save,btn_Return},"htc_btn");		
			conn.CtrlAttributes(new Control[]{Name,ExamTime},"htc_txt");	
		}

		private void Init_Data()
		{
			// Without an id the form stays empty for a new subject.
			if(Request["id"] != null)
			{
				// int.Parse throws on a non-numeric id, and this method has no catch, so the error
				// reaches the page.
				conn.Detail(new string[]{"Name","ExamTime"},new Control[]{Name,ExamTime},"Select * from Subject where Subject_Id="+int.Parse(Request["id"].ToString()));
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
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btn_Save_Click(object sender, System.EventArgs e)
		{

			// Insert versus update is decided by the same query value that Init_Data used to load
			// the row.
			if(Request["id"] == null)
			{	
				//添加数据
				SqlParameter[] parms = new SqlParameter[]{conn.MakeParam("@name",Name.Text),
															 conn.MakeParam("@ExamTime",ExamTime.Text)
														 };
				string strSql="Insert into Subject"+ 
					"(name,ExamTime) "+ 
					"values(@name,@ExamTime)";
				conn.RunProc(strSql,parms);
			}
			else
			{
				//更新数据
				string strSql="Update Subject set"+
					" name=@name,ExamTime=@ExamTime where Subject_Id=@id";
				// The key is taken from the query string rather than from the form, so the row
				// updated is the one the page was opened for.
				SqlParameter[] parms = new SqlParameter[]{conn.MakeParam("@Id",Request["Id"].ToString()),
															 conn.MakeParam("@name",Name.Text),
															 conn.MakeParam("@ExamTime",ExamTime.Text)
														 };
				conn.RunProc(strSql,parms);
			}
			// Reached after either branch; an exception from RunProc skips this redirect because
			// the method has no catch.
			Response.Redirect("Admin_Subject.aspx");
		}

		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Admin_Subject.aspx");
		}
	}
}
