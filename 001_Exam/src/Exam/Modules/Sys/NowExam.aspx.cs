/*
 * Lists the exams whose start-to-end window includes the current time, each with its subject name
 * and newest exam id first, in a repeater paged by the pager control. Page_Load binds only on the
 * first request. A page change stores the new index and then binds again through Init_Data.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using WelroVex;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// 正在进行的考试
	/// </summary>
	public class NowExam : System.Web.UI.Page
	{
		protected WelroVex.AspNetPager pager;
		protected System.Web.UI.WebControls.Repeater rpt;

		Config conn = new Config();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				Init_Data();
			}
		}

		#region 绑定考试函数
		private void Init_Data()
		{
			// The "s" format gives the sortable yyyy-MM-ddTHH:mm:ss form used in the SQL text, and
			// BETWEEN includes both the start and end times.
			string strCurTime=DateTime.Now.ToString("s");
			// The table-and-filter argument and the full select carry the same time filter, so a
			// change to one belongs in the other.
			conn.BindCtrl("Exam,Subject where Exam.subject_id=subject.subject_id and  ('"+strCurTime+"' between Exam_start_time and Exam_end_time)","select Exam_id,Exam_name,Exam_start_time,Exam_End_time,Subject.name as Subject_name from Exam,Subject where Exam.subject_id=subject.subject_id and  ('"+strCurTime+"' between Exam_start_time and Exam_end_time) order by Exam_id desc",rpt,pager);
		}
	
		#endregion

		#region 分页
		private void pager_PageChanged_1(object src, WelroVex.PageChangedEventArgs e)
		{
			// The index is set before rebinding so that Init_Data fetches the requested page.
			pager.CurrentPageIndex=e.NewPageIndex;
			Init_Data();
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
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged_1);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
