/*
 * Shows one question, looked up by the "Id" query value, in a pop-up window. ShowPaper fills the
 * public strings ShowContent and ShowAnswer, which the page markup reads. The answer text begins
 * with the correct letters and is followed by each non-empty option.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// admin_SeeQuestion 的摘要说明。
	/// </summary>
	public class admin_SeeQuestion : System.Web.UI.Page
	{		
		private DAL.QuestionDAL qtDal=new global::Exam.Modules.DAL.QuestionDAL();
		public string ShowContent="";		
		public string ShowAnswer="";
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, including postbacks; ShowAnswer starts empty on each new page
			// instance, so the options are not appended twice.
			this.ShowPaper();
		}

		public void ShowPaper()
		{
			string strId=Request["Id"];
			Label1.Text=Server.HtmlEncode(Request["typename"]);
			string CorrectAnswer="";
			global::Exam.Modules.DAL.QuestionInfo qInfo=qtDal.GetQuestionInfoById(strId);
			// The three arrays are parallel: index j pairs option text, its answer flag and its
			// letter, for twelve slots.
			string[] ArrSel={qInfo.SelA,qInfo.SelB,qInfo.SelC,qInfo.SelD,qInfo.SelE,qInfo.SelF,qInfo.SelG,qInfo.SelH,qInfo.SelI,qInfo.SelJ,qInfo.SelK,qInfo.SelO};
							string[] ArrAns={qInfo.AnswerA,qInfo.AnswerB,qInfo.AnswerC,qInfo.AnswerD,qInfo.AnswerE,qInfo.AnswerF,qInfo.AnswerG,qInfo.AnswerH,qInfo.AnswerI,qInfo.AnswerJ,qInfo.AnswerK,qInfo.AnswerO};
							string[] ArrSign={"A","B","C","D","E","F","G","H","I","J","K","O"};
			ShowContent=qInfo.Content;	
				
			for(int j=0; j<12; j++)
			{
				if (ArrSel[j]!="")					
					this.ShowAnswer=this.ShowAnswer+"<br>"+ArrSign[j]+": "+ArrSel[j];					
				// A flag that is neither "0" nor empty marks the option as correct, e.g. AnswerA
				// "1" and AnswerC "1" give "A;C;".
				if((ArrAns[j] != "0") && (ArrAns[j] != ""))		
				{
					CorrectAnswer=CorrectAnswer+ArrSign[j]+";";
				}
			}
			// When no option is flagged, such as for a question with a free-text answer, the
			// stored Answer field is shown instead.
			if (CorrectAnswer=="")
			{
				CorrectAnswer=qInfo.Answer;
			}
			// The correct answer is placed before the option list built in the loop.
			ShowAnswer="<br>正确答案:"+CorrectAnswer+ShowAnswer;
			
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			Response.Write("<script>window.close();</script>");
		}
	}
}
