/*
 * Lets a user create or edit one row of the Question table. With an id in the query string, the
 * page loads that row and saves it with an UPDATE. Without an id, the page starts empty under the
 * query-string subject and saves with an INSERT. Page_Load fills the controls only on the first
 * request, and btn_Save_Click reads them back on the postback. Saving a new row returns to
 * admin_ExamPaper.aspx, while saving an edit closes the window through a startup script.
 */
namespace Exam.Modules.Sys
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;

    /// <summary>
    /// admin_ExamPaper_Content_Edit 的摘要说明。
    /// </summary>
    public class admin_ExamPaper_Content_Edit : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox Content;
        protected System.Web.UI.WebControls.Button btn_Save;
        protected System.Web.UI.WebControls.Button btn_Return;
        protected System.Web.UI.WebControls.TextBox Answer;
        protected System.Web.UI.WebControls.DropDownList Subject_Id;
        protected System.Web.UI.WebControls.TextBox txtScore;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        /// <summary>
        /// Every query, parameter and control-styling call on this page goes through this helper.
        /// </summary>
        protected Config conn = new Config();
        protected System.Web.UI.WebControls.DropDownList DropDif;
        protected System.Web.UI.WebControls.Button ButClose;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // On postbacks view state keeps the user's edits, and refilling the controls here
            // would overwrite what btn_Save_Click is about to save.
            if (!this.Page.IsPostBack)
            {
                Init_Prop();
                Init_Data();
            }

        }

        private void Init_Prop()
        {
            try
            {
                // Styling is best-effort: any exception from CtrlAttributes is swallowed and the
                // page still loads.
                System.Web.UI.Control[] c = { btn_Save, btn_Return };
                conn.CtrlAttributes(c, "htc_btn");

                c = new System.Web.UI.Control[] { Content, Answer };
                conn.CtrlAttributes(c, "htc_txt");

            }
            catch (Exception) { };

        }

        private void Init_Data()
        {
            try
            {

                if (Request["typename"] != null)
                {
                    // The type name comes from the query string, so it is HTML-encoded before it
                    // reaches the label.
                    Label1.Text = HttpUtility.HtmlEncode(Request["typename"]);
                }


                if (Request["id"] != null)
                {

                    // Detail returns values by position. values[0] is used as the subject and
                    // values[2] as the difficulty, so this order must match the second name array.
                    string[] values = new string[] { "", "", "" };
                    // A non-numeric id makes int.Parse throw, and the catch below then leaves the
                    // form empty.
                    conn.Detail(new string[] { "Content", "Answer", "Score" }, new System.Web.UI.Control[] { Content, Answer, txtScore }, new string[] { "Subject_Id", "ExamTest_Id", "difficulty" }, ref values, "Select * from Question where Question_id=" + int.Parse(Request["id"].ToString()));
                    conn.SelCtrl(values[0], "Subject_Id", "Name", "Select Subject_Id,Name from Subject order by Subject_Id desc", Subject_Id);
                    // The stored difficulty is selected only if DropDif already lists it;
                    // otherwise the default item stays.
                    if (DropDif.Items.FindByValue(values[2]) != null)
                    {
                        DropDif.SelectedValue = values[2];
                    }

                    // Edit mode ends by closing the window, so the Close button replaces Return.
                    ButClose.Visible = true;
                    btn_Return.Visible = false;
                     
                }
                else
                {
                    // This branch needs Subject_Id in the query string. If it is missing, ToString
                    // throws and the subject list stays unbound.
                    conn.SelCtrl(Request["Subject_Id"].ToString(), "Subject_Id", "Name", "Select Subject_Id,Name from Subject order by Subject_Id desc", Subject_Id);
                }
            }
            catch (Exception) { };

        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Handlers are wired before the base Init runs, so Load and the clicks reach their
            // methods.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
            this.ButClose.Click += new System.EventHandler(this.ButClose_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {

        }

        private void btn_Save_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only the insert stores Type_Id, taken from the typeid query value. The update
                // leaves it as it was, so a question's type never changes here.
                if (Request["id"] == null)
                {
                    System.Data.SqlClient.SqlParameter[] param = { conn.MakeParam("@Content", Content.Text), conn.MakeParam("@Answer", Answer.Text), conn.MakeParam("@Subject_Id", Subject_Id.SelectedItem.Value), conn.MakeParam("@Type_Id", Request["typeid"]), conn.MakeParam("@Score", txtScore.Text), conn.MakeParam("@difficulty", DropDif.SelectedValue) };
                    string strSql = "insert into Question(Content,Answer,Subject_Id,Type_Id,Score,difficulty) values(@Content,@Answer,@Subject_Id,@Type_Id,@Score,@difficulty)";
                    conn.RunProc(strSql, param);
                    Response.Redirect("admin_ExamPaper.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value+"&TypeId="+Request["typeid"]);
                }
                else
                {
                    string id = Request["id"].ToString();
                    string strSql = "update Question set Content=@Content,Answer=@Answer,Subject_Id=@Subject_Id,Score=@Score,difficulty=@difficulty where Question_Id=@id";
                    System.Data.SqlClient.SqlParameter[] param = { conn.MakeParam("@Content", Content.Text), conn.MakeParam("@Answer", Answer.Text), conn.MakeParam("@Subject_Id", Subject_Id.SelectedItem.Value), conn.MakeParam("@id", Request["id"].ToString()), conn.MakeParam("@Score", txtScore.Text), conn.MakeParam("@difficulty", DropDif.SelectedValue) };
                    conn.RunProc(strSql, param);

                    // returnValue is set to '1' before closing so the opening window can tell that
                    // a save happened.
                    this.Page.RegisterStartupScript("", "<script>returnValue='1';window.close();</script>");
                }
            }
            catch (Exception ex)
            {
                // Response.Redirect in the insert branch ends the request by throwing
                // ThreadAbortException. Skipping that exception keeps a successful insert from
                // showing the failure alert.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    this.Page.RegisterStartupScript("saveError", "<script>alert('保存失败');</script>");
                }
            };
        }

        private void btn_Return_Click(object sender, System.EventArgs e)
        {
            // Sending the subject and type back makes the list page reopen on the same filter.
            Response.Redirect("admin_ExamPaper.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value + "&TypeId=" + Request["typeid"]);
        }

        private void ButClose_Click(object sender, System.EventArgs e)
        {
            this.Page.RegisterStartupScript("", "<script>window.close();</script>");
        }
    }
}
