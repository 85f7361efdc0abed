/*
 * Shows one exam and its enrolled students read-only. Page_Load calls GetExamInfo on every
 * request, including postbacks, which fills the text boxes from the exam record and rebinds the
 * grid. The paging handlers then set the new index and bind again. ButExam sends the user to the
 * edit page for the same exam, and Button1 closes the window with a return value of '1'.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Exam.Modules.DAL;
using WelroVex;
namespace Exam.Modules.Sys
{
	/// <summary>
	/// Admin_Exam_See 的摘要说明。
	/// </summary>
	public class Admin_Exam_See : System.Web.UI.Page
	{
        AdminExamDAL exDal = new AdminExamDAL();
        Config conn=new Config();
        protected System.Web.UI.WebControls.TextBox txtEndTime;
        protected System.Web.UI.WebControls.TextBox txtStartTime;
        protected System.Web.UI.WebControls.TextBox txtExamName;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
        protected System.Web.UI.WebControls.TextBox txtSubject;
        protected System.Web.UI.WebControls.TextBox txtPaper;
        protected System.Web.UI.WebControls.Button Button1;
        /// <summary>
        /// Holds the HTML-encoded exam id. BindGrid and the redirect to the edit page both read it.
        /// </summary>
        protected System.Web.UI.WebControls.Label Idtxt;
        protected System.Web.UI.WebControls.Button ButExam;
        protected System.Web.UI.WebControls.Label LabCount;

        protected WelroVex.AspNetPager pager;
        /// <summary>
        /// There is no IsPostBack check. Every postback reloads the exam and the grid, and a paging
        /// handler that runs afterwards binds the grid a second time.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {
            GetExamInfo();
        }
        /// <summary>
        /// 根据考试id绑定考试信息
        /// </summary>
         private void GetExamInfo()
        {
            try
            {
                ExamInfo exInfo=new ExamInfo();
                // As on the edit page, a missing Exam_id is null, not "", so both are checked
                // before the lookup runs.
                if (Request["Exam_id"] != null && Request["Exam_id"] != "")
                {
                    string Exam_id = Request["Exam_id"];
                    exInfo =exDal.GetExamInfo(Exam_id);
                    txtExamName.Text = exInfo.Exam_name;
                    txtEndTime.Text = exInfo.Exam_End_time;
                    txtStartTime.Text = exInfo.Exam_start_time;
                    txtSubject.Text = exInfo.Subjectname;
                    txtPaper.Text = exInfo.Papername;
                    // The id is HTML-encoded because it is rendered back into the page.
                    Idtxt.Text = HttpUtility.HtmlEncode(Request["Exam_id"]);
                    BindGrid();
                }
                else
                {
                    // Named script keys mean each alert is registered at most once per request.
                    this.Page.RegisterStartupScript("ExamIdMissing", "<script>alert('没有指定考试!');</script>");
                }
            }
            catch
            {
                this.Page.RegisterStartupScript("ExamInfoError", "<script>alert('读取考试信息失败!');</script>");
            }
        }

        public void BindGrid()
         {
             try
             {
                 LabCount.Text=exDal.GetExamStuCount(Idtxt.Text);
                 ArrayList list = exDal.GetExamStuInfo(Idtxt.Text);
                 conn.BindCtrl3(list, DataGrid1,pager);
             }
             catch
             {
                 // Grid errors are caught here and reported with their own message, so they never
                 // reach the catch in GetExamInfo.
                 this.Page.RegisterStartupScript("ExamGridError", "<script>alert('读取考生名单失败!');</script>");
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
            DataGrid1.PreRender += new EventHandler(DataGrid1_PreRender);
           pager.PageChanged += new WelroVex.PageChangedEventHandler(pager_PageChanged);
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            this.ButExam.Click += new System.EventHandler(this.ButExam_Click);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void Button1_Click(object sender, System.EventArgs e)
        {
            // Sets the window's returnValue to '1' before closing, which an opener using a modal
            // dialog can read.
            this.Page.RegisterStartupScript("", "<script>returnValue='1';window.close();</script>");
        }
        /// <summary>
        /// 在列表中显示指定页
        /// </summary>
        /// <param name="sender">系统参数</param>
        /// <param name="e">事件对象</param>
        private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
        {
            this.DataGrid1.CurrentPageIndex = e.NewPageIndex;
            BindGrid();
            
        }

        private void ButExam_Click(object sender, System.EventArgs e)
        {
            // Passes the displayed id to the edit page as its Exam_id query value.
            Response.Redirect("Admin_Exam_Edit.aspx?Exam_id=" + Idtxt.Text);
        }

        private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
        {
            pager.CurrentPageIndex = e.NewPageIndex;
            BindGrid();
        }
        private void DataGrid1_PreRender(object sender, EventArgs e)
        {
            //设置datagrid相应的样式翻页代码
            int iIndex = 1;
            // Same alternating pattern as the edit page: the first, third and later odd rows get
            // Row0, the others get Row1, and hovering switches a row to SelRow.
            for (int i = 0; i < DataGrid1.Items.Count; i++)
            {
                if ((iIndex % 2) == 1)
                {
                    this.DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    this.DataGrid1.Items[i].CssClass = "Row0";
                    this.DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row0'");
                }
                else
                {
                    this.DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    this.DataGrid1.Items[i].CssClass = "Row1";
                    this.DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row1'");
                }
                iIndex++;
            }
        }

    }
}
