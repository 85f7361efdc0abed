/*
 * Handles the logon form for staff roles and for students. Page_Load fills the role list and the
 * subject list once, and changing the role shows the subject row only for role "3". On submit,
 * btn_Save_Click checks the user id and password against Person through Config. For the other
 * roles, a match writes an "Exam" cookie and a forms auth cookie and then redirects to the index
 * page. For role "3", a match sends the student either into an exam or to a score page.
 */
namespace Exam.Modules.Sys
{
    using global::Exam.Modules.DAL;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Admin_Logon : Page
    {
        protected System.Web.UI.WebControls.Button btn_Return;
        protected System.Web.UI.WebControls.Button btn_Save;
        protected System.Web.UI.WebControls.Button Button1;
        protected DropDownList Limit_Id;
        protected HtmlTableRow SubjectTr;
        protected TextBox Pwd;
        private SqlVerification sqlVer = new SqlVerification();
        protected DropDownList Subject_Id;
        protected TextBox User_Id;
        protected Config conn = new Config();
        protected AdminExamDAL exDal = new AdminExamDAL();

        private void btn_Return_Click(object sender, EventArgs e)
        {
            this.User_Id.Text = "";
            this.Pwd.Text = "";
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Both inputs go through ReplaceBadChar before any query, but the later cookie
                // writes and ValidatePwd use the raw textbox text.
                string userId = this.sqlVer.ReplaceBadChar(this.User_Id.Text);
                string password = this.sqlVer.ReplaceBadChar(this.Pwd.Text);
                // Value "3" selects the student path, and every other role value goes through the
                // two counts below.
                if (this.Limit_Id.SelectedValue != "3")
                {
                    // The first count checks only the name and password, so a wrong password is
                    // reported before the role is looked at.
                    if (this.conn.GetRsCount("Person where User_Id=@User_Id and Pwd=@Pwd", this.conn.MakeParam("@User_Id", userId), this.conn.MakeParam("@Pwd", password)) == 0)
                    {
                        this.conn.Alert("用户名或者密码有误,请重输!", this.Page);
                    }
                    else
                    {
                        // The second count adds the chosen role, and Convert.ToInt32 throws on a
                        // non-numeric value, which lands in the general catch. A user who is valid
                        // only under a different role gets the same message as for a bad password.
                        int num = this.conn.GetRsCount("Person where User_Id=@User_Id and Pwd=@Pwd and Limit_Id=" + Convert.ToInt32(this.Limit_Id.SelectedItem.Value), this.conn.MakeParam("@User_Id", userId), this.conn.MakeParam("@Pwd", password));
                        if (num == 0)
                        {
                            this.conn.Alert("用户名或者密码有误,请重输!", this.Page);
                        }
                        else
                        {
                            // One cookie named Exam carries the role id, the typed user id and the
                            // role's display text as subkeys, so readers must look these up as
                            // values inside that cookie.
                            HttpCookie cookie = new HttpCookie("Exam");
                            cookie.Values.Add("limit_Id", this.Limit_Id.SelectedItem.Value);
                            cookie.Values.Add("Uid", this.User_Id.Text);
                            cookie.Values.Add("limit_name", this.Limit_Id.SelectedItem.Text);
                            base.Response.AppendCookie(cookie);
                            base.Response.Cookies["Stuname"].Value = this.User_Id.Text;
                            string redirectUrl = FormsAuthentication.GetRedirectUrl(this.User_Id.Text, false);
                            string name = redirectUrl.ToLower();
                            // Passing false issues a non-persistent forms ticket, which lasts only
                            // for the browser session.
                            FormsAuthentication.SetAuthCookie(this.User_Id.Text, false);
                            base.Response.Redirect("../../Index.aspx");
                        }
                    }
                }
                else if (this.conn.GetRsCount("Person where User_Id=@User_Id and Pwd=@Pwd and Limit_Id=" + Convert.ToInt32(this.Limit_Id.SelectedItem.Value), this.conn.MakeParam("@User_Id", userId), this.conn.MakeParam("@Pwd", password)) == 0)
                {
                    // On the student path the role is checked first, so a wrong role and a wrong
                    // password both show this message.
                    this.conn.Alert("登陆错误!请准确选择你的权限", this.Page);
                }
                else if (this.conn.GetRsCount("Person where User_Id=@User_Id and Pwd=@Pwd", this.conn.MakeParam("@User_Id", userId), this.conn.MakeParam("@Pwd", password)) > 0)
                {
                    // PaperInto(2) gates student logon, and a false result shows the trial notice
                    // and stops there.
                    if (!this.conn.PaperInto(2))
                    {
                        this.conn.Alert("本系统为试用版,注册学生人数有所限制!如果你对我们的系统满意请与我们联系 QQ:10000000 电话:86-00-00000000,00000001,00000002-0000", this.Page);
                    }
                    else
                    {
                        // A false result from ValidatePwd stops logon before any auth cookie is
                        // written, and the script asks the student to change a password equal to
                        // the user name.
                        if (!this.conn.ValidatePwd(this.User_Id.Text, this.Pwd.Text))
                        {
                            base.Response.Write("<script>alert('你的密码和用户名相同!请先,修改密码!再进入考试..');</script>");
                            return;
                        }
                        base.Response.Cookies["Stuname"].Value = this.User_Id.Text;
                        FormsAuthentication.SetAuthCookie(this.User_Id.Text, false);
                        // The person id found for the user id drives the exam lookup, together
                        // with the subject picked in Subject_Id.
                        string personId = this.conn.GetPersonId(this.User_Id.Text);
                        ExamInfo exam = this.exDal.GetPaperId(personId, this.Subject_Id.SelectedValue);
                        ExamstuInfo info2 = new ExamstuInfo();
                        if (exam == null)
                        {
                            // If no exam exists for this student and subject, the student goes to
                            // the score page with Show=3.
                            base.Response.Redirect("StuExam_Score.aspx?Person_id=" + personId + "&Show=3");
                        }
                        else
                        {
                            info2.Person_id = personId;
                            info2.Exam_id = Convert.ToInt32(exam.Exam_id);
                            // LoginOpinion returns a state for the paper, and only 0 lets the
                            // student in. Any other value is passed on to the score page as Show.
                            int showstate = this.conn.LoginOpinion(exam.Paper_id);
                            if (showstate == 0)
                            {
                                // GetExamKep must also be true. The ids then travel in
                                // Context.Items, which survive Server.Transfer within the same
                                // request, so GoIndex.aspx can read them.
                                if (this.conn.GetExamKep(info2))
                                {
                                    this.Context.Items.Add("PaperId", exam.Paper_id);
                                    this.Context.Items.Add("ExamId", exam.Exam_id);
                                    this.Context.Items.Add("Person_Id", personId);
                                    base.Server.Transfer("GoIndex.aspx");
                                }
                                else
                                {
                                    base.Response.Redirect("StuExam_Score.aspx?Person_id=" + personId + "&Show=" + showstate);
                                }
                            }
                            else
                            {
                                base.Response.Redirect("StuExam_Score.aspx?Person_id=" + personId + "&Show=" + showstate);
                            }
                        }
                    }
                }
                else
                {
                    this.conn.Alert("学号或者密码有误,请重输!", this.Page);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Redirect and Server.Transfer end the request by throwing ThreadAbortException.
                // Rethrowing it stops the catch below from showing the failure alert after a
                // successful logon.
                throw;
            }
            catch (Exception)
            {
                this.conn.Alert("登陆失败,请稍后重试!", this.Page);
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            base.Response.Redirect("../../default.aspx");
        }

        public void BindDropSub()
        {
            try
            {
                this.Subject_Id.DataSource = this.exDal.GetSubjectName();
                this.Subject_Id.DataTextField = "Name";
                this.Subject_Id.DataValueField = "Subject_Id";
                this.Subject_Id.DataBind();
            }
            catch (Exception)
            {
            }
        }

        private void Init_Data()
        {
            try
            {
                // The role list holds only ids 1, 2 and 3 in descending order, so 3 comes first
                // and is selected by default.
                this.conn.BindCtrl("Limit_Id", "Name", "Select Limit_Id,Name from Limit where Limit_Id in (1,2,3) order by Limit_Id desc", this.Limit_Id);
            }
            catch (Exception)
            {
            }
        }

        private void Init_Prop()
        {
            try
            {
                // Applies the shared button style and textbox style through Config.
                System.Web.UI.WebControls.WebControl[] controlArray = new System.Web.UI.WebControls.WebControl[] { this.btn_Save, this.btn_Return };
                this.conn.CtrlAttributes(controlArray, "htc_btn");
                System.Web.UI.WebControls.WebControl[] controlArray2 = new System.Web.UI.WebControls.WebControl[] { this.User_Id, this.Pwd };
                this.conn.CtrlAttributes(controlArray2, "htc_txt");
            }
            catch (Exception)
            {
            }
        }

        private void Limit_Id_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the student path reads Subject_Id, so the subject row is shown only for "3".
            // Both fields are cleared so typed credentials are not carried across to another role.
            if (this.Limit_Id.SelectedValue == "3")
            {
                this.SubjectTr.Style.Add("DISPLAY", "block");
            }
            else
            {
                this.SubjectTr.Style.Add("DISPLAY", "none");
            }
            this.User_Id.Text = "";
            this.Pwd.Text = "";
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // The lists and styles are set only on the first request, and view state keeps them
            // across postbacks.
            if (!this.Page.IsPostBack)
            {
                this.Init_Prop();
                this.Init_Data();
                this.BindDropSub();
                // Clicking Button1 runs Editdetail() in the browser.
                this.Button1.Attributes.Add("onclick", "Editdetail();");
            }
        }

        private void InitializeComponent()
        {
            this.Limit_Id.SelectedIndexChanged += new EventHandler(this.Limit_Id_SelectedIndexChanged);
            this.btn_Save.Click += new EventHandler(this.btn_Save_Click);
            this.btn_Return.Click += new EventHandler(this.btn_Return_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            // Events must be wired here, before Load, so that Page_Load and the postback handlers
            // fire.
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
