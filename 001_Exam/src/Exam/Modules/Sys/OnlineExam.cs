/*
 * Shows the header of an online exam: its time window, the student's name, the paper title and a
 * summary of question counts and points for each question type. Paper, exam and person ids come
 * from the query string into labels. Any request whose person id differs from the logged-in user's
 * is sent to the logon page. The first load fills the header, the summary text and the
 * question-type dropdown. On every load, a hidden field value of "1" removes the person's online
 * record.
 */
#region 相关命名空间
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using Exam.Modules.DAL;
#endregion

namespace Exam.Modules.Sys
{
	/// <summary>
	/// OnlineExam 的摘要说明
	/// </summary>
	public class OnlineExam : System.Web.UI.Page
	{
		PaperQuestionDAL pqDAL= new PaperQuestionDAL();
		PaperDAL pDAL = new PaperDAL();
		QuestionTypeDAL _QuestionTypeDAL = new QuestionTypeDAL();
		StuScoreDAL ssDAL= new StuScoreDAL();
		AdminExamDAL adDAL =new AdminExamDAL();
		Config conn = new Config();

		protected System.Web.UI.WebControls.Label lbl_Title;
		protected System.Web.UI.WebControls.Label lbl_stuName;
		protected System.Web.UI.WebControls.Label lbl_time;
		protected System.Web.UI.WebControls.Label lbl_test;
		protected System.Web.UI.WebControls.Label paperId1;
		protected System.Web.UI.WebControls.DropDownList ddlTypeID;
		protected System.Web.UI.WebControls.Label ExamID;
		protected System.Web.UI.WebControls.Label Person_Id;
		/// <summary>
		/// A value of "1" in this hidden field makes Page_Load call DelOnline for the person on any
		/// request.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden stuid;

		#region 页面加载

		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 获取试卷名称
			if (this.Request.QueryString["PaperId"]!=null)
			{
				paperId1.Text = this.Request.QueryString["PaperId"].Trim();
			}
			if (this.Request.QueryString["ExamID"] !=null)
			{
				ExamID.Text = this.Request.QueryString["ExamID"].Trim() ;
			}
			if (this.Request.QueryString["Person_Id"] !=null)
			{
				Person_Id.Text = this.Request.QueryString["Person_Id"].Trim() ;
			}
			#endregion
			//只能打开登录学生自己的考试信息
			if (conn.GetPersonId(User.Identity.Name) != Person_Id.Text)
			{
				// Redirect ends the response, so nothing below runs for another user's id. When
				// the query has no Person_Id, the label text stays empty and the comparison is
				// made with that empty text.
				Response.Redirect("Admin_Logon.aspx");
			}

			if (!IsPostBack)
			{
				#region 考试时间
				global::Exam.Modules.DAL.ExamInfo examInfo=new global::Exam.Modules.DAL.ExamInfo();
				examInfo=adDAL.GetExamInfo(ExamID.Text);
				lbl_time.Text = examInfo.Exam_start_time+" 到 "+examInfo.Exam_End_time;
				#endregion

				#region 考生姓名
				lbl_stuName.Text = adDAL.GetSutName(Person_Id.Text);
				#endregion

				#region 绑定试卷标题
				// Takes the first element of the returned list, so an unknown paper id throws
				// here.
				lbl_Title.Text = ((PaperInfo)this.pDAL.GetPaperInfoByID(paperId1.Text)[0]).Paper_name;
				#endregion


				// Cleared first because scoreBind appends to whatever text the label already
				// holds.
				lbl_test.Text="";	
					
				GetALLscoreBind();
				ddlTypeIDBind();
				// Changing the dropdown runs the client-side selectTypeId() function.
				ddlTypeID.Attributes.Add("onchange","selectTypeId();");
			}
			
			try
			{
				// Exceptions from removing the online record are swallowed, so the page still
				// loads if the removal fails.
				if (stuid.Value== "1" )
				{
					conn.DelOnline(Person_Id.Text);          //删除
				}
			}
			catch(Exception)
			{
			}
		}

		#endregion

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
			
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 统计分数
		/// <summary>
		/// Appends one type's entry to info and returns it. An empty typeid returns info unchanged.
		/// Example: a type named 单选题 with 10 questions worth 20 points in total adds "单选题：   (共10题
		/// , 共20分 ) ".
		/// </summary>
		private string scoreBind(string typeid, string info,string typename)
		{
			if (typeid!="")
			{
				info=info+ typename+"： " ;
				info=info+"   (共"+  pqDAL.GetPQCountbyTyepId(typeid,paperId1.Text) +"题 , " +"共"+ pqDAL.GetPQScoreCountbyTyepId(typeid,paperId1.Text) +"分 ) ";
				
			}
			return info;
		}
		#endregion

		#region 绑定试卷类型下拉框
		private void ddlTypeIDBind()
		{
			try
			{
				// Exceptions are swallowed, so a failure leaves the dropdown empty and the page
				// still loads.
				ArrayList arr= _QuestionTypeDAL.GetQuestionType();
				this.ddlTypeID.DataSource=arr;
				this.ddlTypeID.DataTextField="type_name";
				this.ddlTypeID.DataValueField="type_id";
				this.ddlTypeID.DataBind();
			}
			catch(Exception)
			{
            
			}
		}
		#endregion

		#region 获取得分率
		private void GetALLscoreBind()
		{
			try
			{
				ArrayList arr= _QuestionTypeDAL.GetQuestionType(); 
				for (int i=0;i<arr.Count ;i++ )
				{
					QuestionType  info =(QuestionType)arr[i];

					lbl_test.Text = scoreBind(info.type_id , lbl_test.Text ,info.type_name);
					// A <br> follows every fourth type, for example after the 4th and 8th, which
					// puts four types on each line. An exception in the loop leaves whatever text
					// was built up to that point.
					if ((i+1)%4 == 0 )
					{
						lbl_test.Text = lbl_test.Text +"<br> ";	
					}
				}
			}
			catch(Exception)
			{
            
			}
		}
		#endregion

		#region 试卷结构
		/// <summary>
		/// Counts the questions of the fixed type ids "1" to "4" in this paper and skips any type
		/// that has none. Example: 5 questions of type 1 and none of the others gives " 单选题: 5 题
		/// 、", with the trailing separator kept.
		/// </summary>
		private string PaperQuestion()
		{
			string str="";
			ArrayList arr=pqDAL.ExplorerPaperQuestionInfoBytypeidAndpaperid("1",paperId1.Text.Trim());
			if (arr.Count>0)
			{
				str=" 单选题: "+arr.Count+" 题 、";
			}
		
			arr=pqDAL.ExplorerPaperQuestionInfoBytypeidAndpaperid("2",paperId1.Text.Trim());
			if (arr.Count>0)
			{
				str=str+" 多选题: "+arr.Count+" 题 、";
			}

			arr=pqDAL.ExplorerPaperQuestionInfoBytypeidAndpaperid("3",paperId1.Text.Trim());
			if (arr.Count>0)
			{
				str=str+" 填空题: "+arr.Count+" 题 、";
			}

			arr=pqDAL.ExplorerPaperQuestionInfoBytypeidAndpaperid("4",paperId1.Text.Trim());
			if (arr.Count>0)
			{
				str=str+" 论述题: "+arr.Count+" 题 ";
			}

			return str;
		}
		#endregion

		private void ddlTypeIDSelectTypeId()
		{
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Response.Write("<script language=javascript>parent.frames[1].location.href='logout.aspx?PaperId="+QueryValue(paperId1.Text)+"&ExamID="+QueryValue(ExamID.Text)+"&Person_id="+QueryValue(Person_Id.Text)+"';</script>");
		}

		private static string QueryValue(string value)
		{
			// Any apostrophe left after UrlEncode becomes %27, so the value cannot close the
			// single-quoted JavaScript string the URL is written into.
			return HttpUtility.UrlEncode(value).Replace("'", "%27");
		}
	}
}
