/*
 * Shows a paged list of Subject rows, newest first, through conn.BindCtrl with the repeater rpt
 * and the pager. Each page change reruns the same query. An "ErrorInfo=Error" query value shows an
 * alert that the subject is in use and cannot be deleted. When opened with "ButType", a return
 * button goes back to the referring path, which is stored in Label1 on the first load.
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
	/// admin_Subject 的摘要说明。
	/// </summary>
	public class admin_Subject : System.Web.UI.Page
	{
		public Config conn=new Config();
		protected System.Web.UI.WebControls.Repeater rpt;
		protected WelroVex.AspNetPager pager;
		protected System.Web.UI.WebControls.Button btn_Add;
		protected System.Web.UI.WebControls.Button ButRut;
		protected System.Web.UI.WebControls.Label Label1;


		public void Page_Load(object src, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				
				// The return button is only shown when the caller passes ButType.
				if (Request["ButType"] != null)
				{
					this.ButRut.Visible=true;
				}
					if (Request["ErrorInfo"]!=null && Request["ErrorInfo"].ToString()=="Error")
					Response.Write("<script>alert('该科目已经被使用,不能删除')</script>");
				Init_Prop();

				Init_Data();
				// Saved only on the first request, so after pager postbacks the label still holds
				// the page that opened this list rather than this page itself.
				this.Label1.Text=this.Request.UrlReferrer != null ? this.Request.UrlReferrer.AbsolutePath : "admin_ExamPaper.aspx";
			}
		}

		private void Init_Prop()
		{
			conn.CtrlAttributes(new Control[]{btn_Add},"htc_btn");

		}

		private void Init_Data()
		{
			conn.BindCtrl("Subject","Select * from Subject order by Subject_Id desc",rpt,pager);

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
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
			this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
			this.ButRut.Click += new System.EventHandler(this.ButRut_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btn_Add_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_Subject_Edit.aspx");
		}

		private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
		{
			// The new index is set on the pager before it is passed to BindCtrl for the rebind.
			pager.CurrentPageIndex =e.NewPageIndex;
			conn.BindCtrl("Subject","Select * from Subject order by Subject_id desc",rpt,pager);
		}

		private void message_item_id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			conn.BindCtrl("Subject","Select * from Subject order by Subject_id desc",rpt,pager);
		}

		private void ButRut_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(Label1.Text);
		}

	}
}
