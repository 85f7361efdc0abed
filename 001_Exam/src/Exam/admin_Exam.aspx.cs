/*
 * Lists exams for one subject in a paged repeater. The first request styles the add button, binds
 * the subject list with any Subject_Id from the query string preselected, alerts when ErrorInfo is
 * Error and fills the repeater. Every postback rebinds the repeater in Page_Load, and the subject
 * and pager handlers bind it again after moving the pager. The add button opens admin_Exam_Add
 * with the chosen subject.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Exam.Modules.DAL;

namespace Exam
{
	/// <summary>
	/// admin_Exam 的摘要说明。
	/// </summary>
	public class admin_Exam : System.Web.UI.Page
	{
		
		#region 私有变量
		protected System.Web.UI.WebControls.Repeater rpt;
		protected WelroVex.AspNetPager pager;
		protected System.Web.UI.WebControls.DropDownList Subject_Id;
		protected System.Web.UI.WebControls.Button btn_Exam_Add;
		public Config conn = new Config();
        private Exam.Modules.DAL.ErrorLog errorLog = new Exam.Modules.DAL.ErrorLog();

		#endregion

		#region "页面加载和初始化函数"

		public void Page_Load(Object src, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
							
				Init_Prop();
				Init_Data();
			}
			else
			{
				// ASP.NET runs Load before control events, so on a postback the subject and pager
				// handlers rebind a second time with the updated page index.
				BindRep();
			}
		}

		private void Init_Prop()
		{
			try
			{
				conn.CtrlAttributes(new Control[]{btn_Exam_Add},"htc_btn1");
			}
			catch(Exception)
			{
			}
		}

		private void Init_Data()
		{
			try
			{
				if(Request["ErrorInfo"]=="Error" && Request["ErrorInfo"]!=null)
				{
					// Shown when the caller redirected with ErrorInfo=Error. The message reports
					// that the exam is in progress and cannot be deleted.
					Response.Write("<script>alert('该考试正在进行中..不能删除!!!')</script>");
				}
				
				if(Request["Subject_Id"]==null)
				{
					conn.BindCtrl("Subject_Id","Name","Select Subject_Id,name from Subject order by Subject_Id desc",Subject_Id);
				
				}
				else
				{
					conn.SelCtrl(Request["Subject_Id"].ToString(),"Subject_Id","Name","Select Subject_Id,name from Subject order by Subject_Id desc",Subject_Id);
					foreach(ListItem li in Subject_Id.Items)
					{
						if(li.Value == Request["Subject_Id"] )
						{
							li.Selected = true;
						}
					}
				}
				BindRep();

			}
			catch(Exception)
			{
				Response.Write("<script>alert('数据加载失败!');</script>");
			}
		}
		#endregion

		#region web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region "页面事件结构可拖动代码"
		
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		private void InitializeComponent()
		{ 
			this.Subject_Id.SelectedIndexChanged+=new EventHandler(Subject_Id_SelectedIndexChanged);
			this.btn_Exam_Add.Click +=new EventHandler(btn_Exam_Add_Click);
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged_1);
			this.Load += new EventHandler(Page_Load);
			
		}

		#endregion

        #region 方法

		private void btn_Add_Click(object sender, System.EventArgs e)
		{
			//如果是增加操作，则直接进入考试添加界面
           Response.Redirect("admin_ExamPaper_Add.aspx?Title="+Request["Title"].ToString() + "&Subject_Id=" + Subject_Id.SelectedItem.Value) ;
		}
		#endregion

		public void BindRep()
		{
			try
			{
				string S=Subject_Id.SelectedValue;

				// Passes the selected subject id and the pager to BindCtrl2, which fills rpt.
				conn.BindCtrl2(S,rpt,pager);
			}
			catch(Exception)
			{
				Response.Write("<script>alert('数据加载失败!');</script>");
			}
		}

		private void message_item_id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindRep();
		}

		private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Resets the pager to index 1 before rebinding, so the new subject's list does not
			// open on the page used for the old subject.
			pager.CurrentPageIndex=1;
			BindRep();
		}

		private void btn_Exam_Add_Click(object sender, EventArgs e)
		{
			// Passes the current subject on, so the add page preselects it and loads its papers.
			Response.Redirect("admin_Exam_Add.aspx?Subject_Id=" + Subject_Id.SelectedValue) ;
		}

		private void pager_PageChanged_1(Object src,WelroVex.PageChangedEventArgs e)
		{
			pager.CurrentPageIndex=e.NewPageIndex;
			BindRep();		
		}
	
	}
}
