/*
 * Admin page that creates or edits a Person row for a teacher account. The id query value picks
 * the mode: without it the form starts empty and Save inserts a new Person once it has checked
 * that the User_Id is not taken; with it the form is filled from that Person row and Save updates
 * it. The form is filled only on the first request, so values typed by the user survive the
 * postback that runs the Save handler. Save and Return both end by redirecting to
 * admin_teacher.aspx.
 */
namespace Exam {
    using System;
    using System.Data.SqlClient;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    
    public class Admin_teacher_Add : System.Web.UI.Page {
        protected System.Web.UI.WebControls.Button btn_Save;
        protected System.Web.UI.WebControls.Button btn_Return;
        protected System.Web.UI.WebControls.TextBox txt_Name;
        protected System.Web.UI.WebControls.TextBox Name;
        protected System.Web.UI.WebControls.TextBox User_Id;
        protected System.Web.UI.WebControls.TextBox Pwd;
        protected System.Web.UI.WebControls.TextBox Age;
        protected System.Web.UI.WebControls.DropDownList Sex;
        protected System.Web.UI.WebControls.TextBox Speciality;
        protected System.Web.UI.WebControls.DropDownList Limit_Id;
        protected System.Web.UI.WebControls.DropDownList YearDrop;
        protected System.Web.UI.WebControls.DropDownList ClassDrop;

        /// <summary>
        /// Helper behind every data step on this page: control styling, drop-down binding, loading
        /// the record and running the insert or update.
        /// </summary>
        protected Config conn = new Config();
        public string TopUrl = "";
        
        private void Page_Load(object sender, System.EventArgs e) {
            // Load fires before the Save click handler, so running Init_Data again on postback
            // would overwrite the edited text boxes with the stored record before they are saved.
            if ((this.Page.IsPostBack == false)) {
                this.Init_Prop();
                this.Init_Data();
            }
        }
        
        private void Init_Prop() {
            Control[] ctrl;
            
            // 设置按钮样式
            ctrl = new Control[] {
                    this.btn_Save,
                    this.btn_Return};
            this.conn.CtrlAttributes(ctrl, "htc_btn");
            
            // 设置文本框样式
            ctrl = new Control[] {
                    this.Name,
                    this.User_Id,
                    this.Pwd,
                    this.Age,
                    this.Speciality};
            this.conn.CtrlAttributes(ctrl, "htc_txt");
        }
        
        private void Init_Data() {
            // Edit mode. Convert.ToInt32 throws on a non-numeric id, so only a number is
            // concatenated into the select below.
            if ((this.Request["id"] != null)) {
                Control[] ctrl_txt = new Control[] {
                        this.Name,
                        this.User_Id,
                        this.Pwd,
                        this.Age,
                        this.Speciality};
                string[] column_Txt = new string[] {
                        "Name",
                        "User_Id",
                        "Pwd",
                        "Age",
                        "Speciality",
                        "Introduction"};
                string[] column_Combox = new string[] {
                        "Sex",
                        "Limit_Id"};
                // Passed by ref to Detail together with column_Combox; slot 1 is read afterwards
                // as the Limit_Id value to select.
                string[] drp_sel = new string[] {
                        "",
                        ""};
                this.conn.Detail(column_Txt, ctrl_txt, column_Combox, ref drp_sel, ("Select * from Person where Person_id=" + Convert.ToInt32(this.Request["id"]).ToString()));
                // The value and text lists pair up by position: value 0 shows 女 and value 1 shows
                // 男.
                this.conn.BindCtrl("0,1", "女,男", this.Sex);
                this.conn.SelCtrl(column_Combox[0], this.Sex);
                // Binds Limit_Id from the Limit table without the row whose Limit_Id is 3, then
                // selects drp_sel[1].
                this.conn.SelCtrl(drp_sel[1], "Limit_Id", "Name", "Select * from Limit where Limit_Id<>3", this.Limit_Id);
            }
            else {
                // 绑定下拉菜单Sex
                this.conn.BindCtrl("0,1", "女,男", this.Sex);
                // Uses the same Limit query as edit mode, so both modes offer the same choices.
                this.conn.BindCtrl("Limit_Id", "Name", "Select * from Limit where Limit_Id<>3", this.Limit_Id);
            }
        }
        
        #region Web 窗体设计器生成的代码
        
        protected override void OnInit(System.EventArgs e) {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
            this.Limit_Id.SelectedIndexChanged += new System.EventHandler(this.Limit_Id_SelectedIndexChanged);
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        }

        private void btn_Save_Click(object sender, System.EventArgs e) {
            SqlParameter[] param;
            string sql;
            
            if ((this.Request["id"] == null)) {
                // 检测用户是否已存在
                if ((this.conn.GetRsCount(("Person where User_Id='" + (this.User_Id.Text.Replace("'", "''") + "'"))) > 0)) {
                    this.conn.Alert("User_Id", "该用户已存在!", this.Page);
                    return;
                }
                // 添加新记录
                param = new SqlParameter[] {
                        this.conn.MakeParam("@name", Name.Text),
                        this.conn.MakeParam("@User_Id", User_Id.Text),
                        this.conn.MakeParam("@Pwd", Pwd.Text),
                        this.conn.MakeParam("@Sex", this.Sex.SelectedItem.Value),
                        this.conn.MakeParam("@Age", Age.Text),
                        this.conn.MakeParam("@Speciality", Speciality.Text),
                        this.conn.MakeParam("@Limit_Id", this.Limit_Id.SelectedItem.Value)};
                // The values go in as parameters, so the text box contents are not spliced into
                // this statement.
                sql = "insert into Person(name,User_Id,Pwd,Sex,Age,Speciality,Limit_Id) values(@name,@User_Id,@Pwd,@Sex,@Age,@Speciality,@Limit_Id)";
                this.conn.RunProc(sql, param);
                this.conn.Alert("注册成功", this.Page);
            }
            else {
                // 修改记录
                sql = "update Person set name=@name,User_Id=@User_Id,Pwd=@Pwd,Sex=@Sex,Age=@Age,Speciality=@Speciality,Limit_Id=@Limit_Id where Person_id=@id";
                // Unlike the add branch, this branch runs no duplicate User_Id check.
                param = new SqlParameter[] {
                        this.conn.MakeParam("@Id", this.Request["Id"].ToString()),
                        this.conn.MakeParam("@name", Name.Text),
                        this.conn.MakeParam("@User_Id", User_Id.Text),
                        this.conn.MakeParam("@Pwd", Pwd.Text),
                        this.conn.MakeParam("@Sex", this.Sex.SelectedItem.Value),
                        this.conn.MakeParam("@Age", Age.Text),
                        this.conn.MakeParam("@Speciality", Speciality.Text),
                        this.conn.MakeParam("@Limit_Id", this.Limit_Id.SelectedItem.Value)};
                this.conn.RunProc(sql, param);
            }
            // Reached after either branch, so the user always returns to the teacher list.
            Response.Redirect("admin_teacher.aspx");
        }

        private void btn_Return_Click(object sender, System.EventArgs e) {
            Response.Redirect("admin_teacher.aspx");
        }

        private void Limit_Id_SelectedIndexChanged(object sender, EventArgs e) {
            
        }
    }
}
