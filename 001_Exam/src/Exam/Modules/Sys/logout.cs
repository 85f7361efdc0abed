/*
 * Asks the student to confirm submitting an exam. The first load copies HTML-encoded paper, exam,
 * person and type ids from the query string into labels and lists the unanswered questions for
 * each type. btnsave sets the exam key and opens Read_Exam.aspx in the top window. btnEsc returns
 * to Exam.aspx with the same ids.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WelroVex;
using Exam.Modules.DAL;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;


namespace Exam.Modules.Sys
{
	/// <summary>
	///logout 的摘要说明
	///</summary>
	public class logout : System.Web.UI.Page
	{
		PaperQuestionDAL pqDAL= new PaperQuestionDAL();
		PaperDAL pDAL = new PaperDAL();
		StuScoreDAL ssDAL= new StuScoreDAL();
		QuestionTypeDAL _QuestionTypeDAL = new QuestionTypeDAL();
		AdminExamDAL adDAL = new AdminExamDAL();
		Config conn = new Config();

		protected System.Web.UI.WebControls.Label lblinfo;
		protected System.Web.UI.WebControls.Button btnsave;
		protected System.Web.UI.WebControls.Label paperId;
		protected System.Web.UI.WebControls.Label ExamID;
		protected System.Web.UI.WebControls.Label Person_Id;
		protected System.Web.UI.WebControls.Button btnEsc;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Type_id;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				if (Request.QueryString["PaperId"]!=null)
				{
					// Labels keep this encoded text in view state, and on postback the button
					// handlers read it back from there.
					paperId.Text = HttpUtility.HtmlEncode(Request.QueryString["PaperId"].Trim());
				}
				if (Request.QueryString["ExamID"]!=null)
				{
					ExamID.Text =HttpUtility.HtmlEncode(Request.QueryString["ExamID"].Trim());
				}
				if (Request.QueryString["Person_Id"]!=null)
				{
					Person_Id.Text = HttpUtility.HtmlEncode(Request.QueryString["Person_Id"].Trim());
				}
				if (Request.QueryString["type_id"]!=null)
				{
					Type_id.Text = HttpUtility.HtmlEncode(Request.QueryString["type_id"].Trim());
				}
				
				lblinfo.Text =EQInfo();
				btnEsc.Attributes.Add("onclick","returnShow();");
				Label1.Text = "确定要交卷，单击“确定”， 继续答题，单击“返回”";
			}
			//只能为登录学生自己交卷
			if (conn.GetPersonId(User.Identity.Name) != Person_Id.Text)
			{
				// Runs after the first-load binding and again on each postback, comparing against
				// the person id restored from view state.
				Response.Redirect("Admin_Logon.aspx");
			}
			
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.btnsave.Click += new System.EventHandler(this.btnsave_Click);
			this.btnEsc.Click += new System.EventHandler(this.btnEsc_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnEsc_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Exam.aspx?PaperId="+paperId.Text+"&ExamId="+ExamID.Text+"&Person_id="+Person_Id.Text+"&type_id="+Type_id.Text);
		}

		private string EQInfo()
		{
			string info="";
			System.Collections.ArrayList arr=_QuestionTypeDAL.GetQuestionType();
			for (int i=0;i<arr.Count ;i++ )
			{
				global::Exam.Modules.DAL.QuestionType info2=(global::Exam.Modules.DAL.QuestionType)arr[i];
				// Only types with at least one unanswered question appear, each on its own line,
				// and the count is queried a second time for the text. Example: 3 unanswered 单选题
				// questions give "单选题：   未做：3 题<br>". The result is empty when every question is
				// answered.
				if (ssDAL.GetstuScoreInfoNotdoCountBytypeid( info2.type_id, Person_Id.Text ,ExamID.Text)>0)
				{
					info=info+info2.type_name+"： ";
					info=info+"  未做："+ ssDAL.GetstuScoreInfoNotdoCountBytypeid(info2.type_id,Person_Id.Text,ExamID.Text).ToString()+" 题";
					info=info+"<br>";

				}
			}
			return info;
		}

		private void btnsave_Click(object sender, System.EventArgs e)
		{
			global::Exam.Modules.DAL.ExamstuInfo info= new global::Exam.Modules.DAL.ExamstuInfo();
			// Convert.ToInt32 throws when the stored exam id is empty or not numeric.
			info.Exam_id =Convert.ToInt32(ExamID.Text);
			info.Person_id=Person_Id.Text;
			// UpdateExamKey stores Exam_key "1" for this exam and person before the browser leaves
			// the page.
			info.Exam_key="1";
			adDAL.UpdateExamKey(info);
			// Setting top.location replaces the whole window, not just the current frame.
			Response.Write("<script language=javascript>top.location.href='Read_Exam.aspx?Exam_id="+ QueryValue(ExamID.Text) +"&Person_id="+QueryValue(Person_Id.Text) +"&Out=1'</script>");
		}

		private static string QueryValue(string value)
		{
			// Same encoding as OnlineExam.QueryValue: it URL-encodes the value and turns any
			// remaining apostrophe into %27 so it fits inside a single-quoted script string.
			return HttpUtility.UrlEncode(value).Replace("'", "%27");
		}
	}
}
