/*
 * Shows the logged-in student's own exam scores in a paged grid. Page_Load looks up the person id
 * for the authenticated user name and compares it with the Person_id in the query string,
 * redirecting to the logon page when they differ. On first load it shows any alert chosen by the
 * Show parameter, binds the grid and greets the student by name. BindGrid rebuilds the score list
 * from the data layer each time it runs, including on page changes.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Exam.Modules.DAL;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// Stu_Exam_Score 的摘要说明。
	/// </summary>
	public class StuExam_Score : System.Web.UI.Page
	{
		private AdminExamDAL exDal = new AdminExamDAL();
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Panel ExamPanel;
		protected System.Web.UI.WebControls.Label LabName;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Button Button1;
		private Config conn = new Config();

		private void Page_Load(object sender, System.EventArgs e)
		{	
			//只能查看登录学生自己的成绩
			if(conn.GetPersonId(User.Identity.Name)!=Request["Person_id"])
			{
				// Response.Redirect ends the request, so a mismatched id never reaches the binding
				// code below.
				Response.Redirect("Admin_Logon.aspx");
			}
			if(!IsPostBack)
			{
				ShowDialog();
				this.BindGrid();
				LabName.Text=exDal.GetSutName(Request["Person_id"]) + " 你的成绩单如下:";
			}
		}

		private void BindGrid()
		{
			ExamScoreInfo sInfo=new ExamScoreInfo();
			sInfo.Person_id=Request["Person_id"];
			ArrayList Score=exDal.GetStuExamScore(sInfo,2);
				
			this.DataGrid1.DataSource= Score;
			// Binds the whole page, not only the grid.
			this.DataBind();
		}

		public void ShowDialog()
		{
			// Show values "0" to "3" each produce one alert; a missing or any other value shows
			// nothing.
			if (Request["Show"]=="0")
			{
				Response.Write("<script>alert('你已交卷或你已经在参加考试了,不能再进入这次考试!!');</script>");
			}
			else if (Request["Show"]=="1")
			{
				Response.Write("<script>alert('考试还没有开始！请稍后进入...');</script>");
			}
			else if (Request["Show"]=="2")
			{
				Response.Write("<script>alert('你要参加的考试已经结束！请检查是否登入正确...');</script>");
			}
			else if (Request["Show"]=="3")
			{
				Response.Write("<script>alert('当前,没有你要参加的考试　或　还没开始！！！');</script>");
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
			this.DataGrid1.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.BindGrid();
		}

		private void DropExam_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.BindGrid();
		}

		private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new page index is set before rebinding, so the fresh list is shown from that
			// page.
			this.DataGrid1.CurrentPageIndex = e.NewPageIndex;
			this.BindGrid();
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// The button leaves the score page for the logon page.
			Response.Redirect("Admin_Logon.aspx");
		}
	}
}
