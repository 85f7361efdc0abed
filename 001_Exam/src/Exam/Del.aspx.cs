/*
 * Deletes one kind of record based on which query-string key is present: Exam_id, Question_id,
 * Subject_Id, Person_id or where1. The exam, question, subject and student branches first call a
 * data-layer check. When that check returns true, the branch redirects back to the referring page
 * with ErrorInfo=Error. Otherwise it deletes and redirects back. Both redirects carry the
 * listing's filter values so the page reloads with the same selection. Work is done only on the
 * first request, not on postbacks, and any exception is logged instead of shown.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Exam.Modules.DAL;

namespace Exam
{
	public class Del : System.Web.UI.Page
	{
		/// <summary>
		/// Supplies RunProc and MakeParam, so the ids reach the delete statements as SQL parameters
		/// rather than spliced text.
		/// </summary>
		protected Config conn = new Config();
		AdminExamDAL exDal=new AdminExamDAL();
		/// <summary>
		/// Set to "Error" and appended as ErrorInfo when a delete is refused, so the referring page
		/// can show a message.
		/// </summary>
		string Info="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				try
				{
					
					//删除考试
					if(Request["Exam_id"]!=null)
					{
						string Subject_id="";

						if(Request["Subject_Id"]!=null)
						{
							Subject_id=Request["Subject_Id"];
						}

						// A true result means the exam must not be deleted; nothing is removed in
						// that case.
						if(exDal.GetExamIfDel(Request["Exam_id"]))
						{
                          
							Info="Error";
							// Response.Redirect ends the request here, so the later Subject_Id
							// branch never runs even though Subject_Id is also in the query
							// string.
							Response.Redirect(Request.UrlReferrer.AbsolutePath + "?ErrorInfo=" + Info + "&" + "Subject_Id=" + Subject_id);
						}
						else
						{
							conn.RunProc("delete from Exam where Exam_id=@Exam_id",new SqlParameter[]{conn.MakeParam("@Exam_id",Request["Exam_id"])});
							// The exam row is deleted first, then its ExamStu rows. The two
							// statements run as separate calls.
							conn.RunProc("delete from ExamStu where Exam_id=@Exam_id",new SqlParameter[]{conn.MakeParam("@Exam_id",Request["Exam_id"])});
							Response.Redirect(Request.UrlReferrer.AbsolutePath + "?Subject_Id=" + Subject_id);
						}
					}
					//删除问题:
					if(Request["Question_id"]!=null)
					{
						Modules.DAL.QuestionDAL qDAL=new QuestionDAL();
						string sub_id="";
						string TID="";

						if(Request["Subject_Id"]!=null)
						{
							sub_id=Request["Subject_Id"];
						}
						if(Request["TypeId"]!=null)
						{
							TID=Request["TypeId"];
						}

						// A true result means the question is refused for deletion and the list is
						// reloaded with the error flag.
						if(qDAL.GetPaperByQid(Request["Question_id"]))
						{
							Info="Error";

							Response.Redirect(Request.UrlReferrer.AbsolutePath + "?Subject_Id=" + sub_id + "&ErrorInfo=" + Info + "&TypeId="+TID);
						}
						else
						{
                          conn.RunProc("delete from Question where Question_id=@Question_id",new SqlParameter[]{conn.MakeParam("@Question_id",Request["Question_id"])});
						  Response.Redirect(Request.UrlReferrer.AbsolutePath + "?Subject_Id=" + sub_id + "&TypeId="+TID);
						}

					}
					//删除科目
					if(Request["Subject_Id"]!=null)
					{
						if(conn.DelSubjectBySub_Id(Request["Subject_Id"]))
						{
							Info="Error";
							Response.Redirect(Request.UrlReferrer.AbsolutePath + "?&ErrorInfo=" + Info);
						}
						else
						{
							conn.RunProc("delete from Subject where Subject_Id=@Subject_Id",new SqlParameter[]{conn.MakeParam("@Subject_Id",Request["Subject_Id"])});
							Response.Redirect(Request.UrlReferrer.AbsolutePath);
						}
					}

					if(Request["Person_id"]!=null)
					{

						//删除学生：
						string Person_id= Request["Person_id"].ToString();

						string Year="";
						string Class="";
						string Spec="";
						string Introduction="";
						if(Request["Year"]!=null)
						{
							Year=Request["Year"];
						}
						if(Request["Class"]!=null)
						{
							Class=Request["Class"];
						}
						if(Request["Spec"]!=null)
						{
							Spec=Request["Spec"];
						}
						if(Request["Introduction"]!=null)
						{
							Introduction=Request["Introduction"];
						}
						
						// Each filter is URL-encoded so values containing spaces or '&' survive
						// the round trip; for example, Class "A&B" becomes "A%26B".
						string Para="Year=" + HttpUtility.UrlEncode(Year) + "&Class=" + HttpUtility.UrlEncode(Class) + "&Spec=" + HttpUtility.UrlEncode(Spec) + "&Introduction=" + HttpUtility.UrlEncode(Introduction);

						string path="";

						// A true result keeps the student record and returns with the error flag
						// plus the same filters.
						if(conn.GetExambyPersonId(Person_id))
						{
							Info="Error";
							path=Request.UrlReferrer.AbsolutePath + "?ErrorInfo=" + Info + "&" +Para;
							Response.Redirect(path);
						}
						else
						{
							conn.DelPerson(Person_id);
							path=Request.UrlReferrer.AbsolutePath + "?" + Para;
							Response.Redirect(path);
						}
					}

					if(Request["where1"]!=null)
					{
						conn.RunSql("delete from "+Request["where1"]);
						Response.Redirect(Request.UrlReferrer.AbsolutePath);
					}
				}
				catch(Exception ex)
				{
					// Failures are only written to the error log; the page itself renders nothing.
					ErrorLog.Log(ex.ToString());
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
