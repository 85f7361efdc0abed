/*
 * Shows the questions of one subject and test, read-only, split into four repeaters by Type_Id 1
 * to 4, under a title built from the request. The page binds everything once on first load, and
 * its close button returns to the site's default page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.ApplicationBlocks.Data;

namespace Exam.Modules.Sys
{
	public class ExamPaper : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Button btn_Sure;
        protected System.Web.UI.WebControls.Button btn_Close;
        protected System.Web.UI.WebControls.Label lbl_Title;
        protected System.Web.UI.WebControls.Repeater rpt2;
        protected System.Web.UI.WebControls.Repeater rpt4;
        protected System.Web.UI.WebControls.Repeater rpt1;
        protected System.Web.UI.WebControls.Repeater rpt3;

        /// <summary>
        /// Used both to apply the "htc_btn" value to the buttons and to run the queries that bind
        /// the repeaters.
        /// </summary>
        public Config conn = new Config();
		
        public void Page_Load(Object src, EventArgs e)
        {
            if ( ! this.Page.IsPostBack)
            {
                Init_Prop();
                Init_Data();
            }
        }

        private void Init_Prop()
        {
            conn.CtrlAttributes(new Control[] { btn_Sure, btn_Close }, "htc_btn");

            // Subject_Name and ExamTest_Name must both be present: a missing one gives null and
            // ToString throws. The joined title is HTML-encoded before display.
            lbl_Title.Text = HttpUtility.HtmlEncode(Request["Subject_Name"].ToString() + "(" + Request["ExamTest_Name"].ToString() + ")");
        }

        private void Init_Data()
        {
            // Subject_Id goes through SafeNumber, and ExamTest_Id has each single quote doubled so
            // that the value stays inside its quoted literal; a missing ExamTest_Id makes Replace
            // throw.
            string subjectId = SafeNumber(Request["Subject_Id"]);
            string examTestId = Request["ExamTest_Id"].Replace("'", "''");
            // The LIKE pattern matches ExamTest_Id anywhere in the column, and the highest
            // Question_id comes first; the four queries differ only in Type_Id.
            conn.BindCtrl("Select * from Question where Subject_Id=" + subjectId + " and Type_Id=1 and ExamTest_Id like '%" + examTestId + "%' order by Question_id desc", rpt1);
            conn.BindCtrl("Select * from Question where Subject_Id=" + subjectId + " and Type_Id=2 and ExamTest_Id like '%" + examTestId + "%' order by Question_id desc", rpt2);
            conn.BindCtrl("Select * from Question where Subject_Id=" + subjectId + " and Type_Id=3 and ExamTest_Id like '%" + examTestId + "%' order by Question_id desc", rpt3);
            conn.BindCtrl("Select * from Question where Subject_Id=" + subjectId + " and Type_Id=4 and ExamTest_Id like '%" + examTestId + "%' order by Question_id desc", rpt4);
        }

        /// <summary>
        /// Returns the trimmed value reparsed as a long, else "0": " 42 " gives "42", while null or
        /// "abc" gives "0".
        /// </summary>
        private string SafeNumber(string value)
        {
            long number;
            if (value != null && long.TryParse(value.Trim(), out number))
            {
                return number.ToString();
            }
            return "0";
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
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void btn_Add_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("admin_Person_Edit.aspx");
        }

        private void btn_Close_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("../../Default.aspx");
        }
	}
}
