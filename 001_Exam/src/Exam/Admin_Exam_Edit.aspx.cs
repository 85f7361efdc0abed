/*
 * Edits one exam, selected by the Exam_id query value, and manages the list of students enrolled
 * in it. On the first request Page_Load fills the exam form and the cascading academy → speciality
 * → class filters, which together with the year feed the student checkbox list, and binds the grid
 * of enrolled students. Two panels share the page: ExamPanel holds the exam's fields and StuPanel
 * is for picking students, and buttons switch between them. Saving and removing a student both
 * refuse while GetStuExamCount is positive, and adding students refuses when GetExamIfStart
 * returns false. After each change to the enrolment list, BindGrid reloads the grid using the id
 * held in LabExamId.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WelroVex;
using Exam.Modules.DAL;
namespace Exam
{
    /// <summary>
    /// Admin_Exam_Edit 的摘要说明。
    /// </summary>
    public class Admin_Exam_Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Every database read and write on this page goes through exDal.
        /// </summary>
        AdminExamDAL exDal = new AdminExamDAL();
        /// <summary>
        /// Supplies the generic binding helpers BindCtrl, which fills a list from SQL, and
        /// BindCtrl3, which binds a list to the grid with the pager.
        /// </summary>
        public Config conn=new Config();
        StuScoreDAL sDal = new StuScoreDAL();
        protected System.Web.UI.WebControls.TextBox txtExamName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.DropDownList Subject_Id;
        protected System.Web.UI.WebControls.DropDownList DropPaper;
        protected System.Web.UI.WebControls.TextBox txtStartTime;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox txtEndTime;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.Button btn_Save;
        /// <summary>
        /// Holds the exam id that GetExamInfo shows on the form. UpdateExam and ButInsert_Click
        /// read the id from here rather than from the query string.
        /// </summary>
        protected System.Web.UI.WebControls.Label ExamIdtxt;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Panel ExamPanel;
        protected System.Web.UI.WebControls.DropDownList DropSpe;
        protected System.Web.UI.WebControls.DropDownList DropClass;
        protected System.Web.UI.WebControls.CheckBox AllCheck;
        protected System.Web.UI.WebControls.CheckBoxList StuRadioList;
        protected System.Web.UI.WebControls.Panel StuPanel;
        protected System.Web.UI.WebControls.Button ButEditStu;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
        /// <summary>
        /// Set only in GetExamInfo on the first request. Later postbacks rely on the label's view
        /// state to keep the id that BindGrid uses.
        /// </summary>
        protected System.Web.UI.WebControls.Label LabExamId;
        protected System.Web.UI.WebControls.Button ButInsert;
        protected System.Web.UI.WebControls.Button ButReturn;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label LabCount;
        protected System.Web.UI.WebControls.RadioButtonList RadExamSee;
        protected System.Web.UI.WebControls.Label LabstuCount;
        protected System.Web.UI.WebControls.DropDownList DropYear;
        protected System.Web.UI.WebControls.DropDownList DropAcademy;
        protected WelroVex.AspNetPager pager;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Binding happens only on the first request. On postbacks the controls keep their
            // items and selections through view state, and rebinding here would overwrite the
            // user's choices before the event handlers read them.
            if(!IsPostBack)
            {
                // GetExamInfo must run before BindGrid because it sets LabExamId. BindAcademy must
                // run before BindDropSpe because the speciality list depends on the selected
                // academy. DropClass is not bound here, so GetStuName first runs with an empty
                // class.
                GetExamInfo();
                ExamPanel.Visible=true;
                StuPanel.Visible=false;
                BindAcademy();
                BindDropSpe();
                GetStuName();
                BindGrid();
            }
        }
        /// <summary>
        /// 绑定下拉框
        /// </summary>
        private void BindAcademy()
        {
            try
            {
                // Both the text and the value are the Introduction column, so the academy value
                // passed on to GetPersonSpe is the displayed text.
                DropAcademy.DataSource = exDal.GetAcademy();
                DropAcademy.DataTextField = "Introduction";
                DropAcademy.DataValueField = "Introduction";
                DropAcademy.DataBind();
            }
            catch {}
        }
        private void BindDropSpe()
        {
            try
            {
                string Academy =DropAcademy.SelectedValue;
                DropSpe.DataSource =exDal.GetPersonSpe(Academy);
                DropSpe.DataTextField="Speciality";
                DropSpe.DataValueField="Speciality";
                DropSpe.DataBind();
                // The blank first item leaves no speciality chosen by default. While it is
                // selected, the class and student queries receive an empty speciality.
                DropSpe.Items.Insert(0,"");
            }
            catch{}
        }
        /// <summary>
        /// 绑定下拉框
        /// </summary>
        private void BindDropClass()
        {
            try
            {
                // Classes are loaded for the selected speciality; this runs only when the
                // speciality changes.
                DropClass.DataSource = exDal.GetStuClass(DropSpe.SelectedValue);
                DropClass.DataTextField = "class";
                DropClass.DataValueField = "class";
                DropClass.DataBind();

                //在指定位置插入新项目
                ListItem li = new ListItem();
                // The blank item at index 0 leaves the class list unselected after every rebind.
                // The user must then pick a class, which raises DropClass_SelectedIndexChanged.
                li.Text = "";
                li.Value = "";

                DropClass.Items.Insert(0, li);
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// 根据班级绑定学生姓名Radiolist
        /// </summary>
        private void GetStuName()
        {
            try
            {
                string Class = DropClass.SelectedValue;
                string speciality=DropSpe.SelectedValue;
                string Year=DropYear.SelectedValue;
                string academy=DropAcademy.SelectedValue;
                // The student list is filtered by class, speciality and year, while the count
                // label's query also receives the academy.
                StuRadioList.DataSource = exDal.GetStuName(Class,speciality,Year);
                LabstuCount.Text=exDal.GetStuCount(Class,speciality,Year,academy);
                StuRadioList.DataTextField = "name";
                // Each item's value is the Person_Id that ButInsert_Click stores for every checked
                // student.
                StuRadioList.DataValueField = "Person_Id";
                StuRadioList.DataBind();
            }
            catch{}
        }
        /// <summary>
        /// 根据考试id获取考试信息
        /// </summary>
        /// 
        private void GetExamInfo()
        {
            try
            {
                ExamInfo exInfo=new ExamInfo();
                // The lookup is skipped when Exam_id is an empty string. Any exception inside the
                // block lands in the catch, which disables saving.
                if (Request["Exam_id"] != "")
                {
                    string Exam_id = Request["Exam_id"];
                    exInfo = exDal.GetExamInfo(Exam_id);
                    // Selects item 0 when SelectExam_SeeStu returns true and item 1 otherwise, so
                    // RadExamSee must define at least two items.
                    if (exDal.SelectExam_SeeStu(Exam_id))
                    {
                        RadExamSee.Items[0].Selected = true;
                    }
                    else
                    {
                        RadExamSee.Items[1].Selected = true;
                    }
                    ExamIdtxt.Text = exInfo.Exam_id;
                    txtExamName.Text = exInfo.Exam_name;
                    txtEndTime.Text = exInfo.Exam_End_time;
                    txtStartTime.Text = exInfo.Exam_start_time;

                    // Fills the subject list, then marks the item whose value equals the exam's
                    // Subject_id. If no item matches, the list keeps its default selection.
                    conn.BindCtrl("Subject_Id", "Name", "Select Subject_Id,name from Subject order by Subject_Id desc", Subject_Id);
                    foreach (ListItem item in Subject_Id.Items)
                    {
                        if (item.Value == exInfo.Subject_id)
                        {
                            item.Selected = true;
                        }
                    }
                    // Must run after the subject is selected, because BindDropPaper loads the
                    // papers for Subject_Id.SelectedValue. Doing it earlier would load the wrong
                    // subject's papers, and the exam's Paper_id would not be found.
                    BindDropPaper();
                    foreach (ListItem item in DropPaper.Items)
                    {
                        if (item.Value == exInfo.Paper_id)
                        {
                            item.Selected = true;
                        }
                    }
                    // The id is HTML-encoded because this text is rendered back into the page.
                    this.LabExamId.Text = HttpUtility.HtmlEncode(Request["Exam_id"]);
                }
            }
            catch
            {
                // Disabling Save stops a partly filled form from being written back over the exam.
                btn_Save.Enabled = false;
                Response.Write("<script>alert('读取考试信息失败!!');</script>");
            }
        }

        public void BindGrid()
        {
            try
            {
                // The count and the grid are both keyed by LabExamId.Text, the exam id kept from
                // the first load.
                LabCount.Text=exDal.GetExamStuCount(LabExamId.Text);
                ArrayList list=exDal.GetExamStuInfo(LabExamId.Text);
                // BindCtrl3 receives the whole list together with the pager, which decides the
                // page shown.
                conn.BindCtrl3(list,DataGrid1,pager);
            }
            catch{}
        }

        /// <summary>
        /// 修改考试
        /// </summary>
        private void UpdateExam()
        {
            // Builds the update from the current form values; the start and end times are passed
            // as the raw text typed in.
            ExamInfo exInfo=new ExamInfo();
            exInfo.Exam_id=ExamIdtxt.Text;
            exInfo.Exam_name=txtExamName.Text;
            exInfo.Paper_id = DropPaper.SelectedValue;
            exInfo.Subject_id = Subject_Id.SelectedValue;
            exInfo.Exam_start_time=txtStartTime.Text;
            exInfo.Exam_End_time=txtEndTime.Text;
            // The exam record and the results-visibility flag are written in two separate
            // calls. If the second call throws, the first change is kept and the error is
            // passed on to the caller.
            exDal.UpdateExam(exInfo);
            //添加是否允许考生写完试卷后看成绩和试卷
            string type=RadExamSee.SelectedValue;
            // Stores the value of the selected RadExamSee item as the visibility setting for this
            // exam.
            exDal.UpdateExamSee(ExamIdtxt.Text,type);
        }
        private void BindDropPaper()
        {
            try
            {
                // Rebinding replaces every paper item, so any earlier paper selection is lost
                // whenever the subject changes.
                DropPaper.DataSource = exDal.GetPaperName(Subject_Id.SelectedValue);
                DropPaper.DataTextField = "Paper_name";
                DropPaper.DataValueField = "Paper_id";
                DropPaper.DataBind();
            }
            catch { }
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches the handlers, including Page_Load on Load, before
        /// base.OnInit runs, so they are in place before the Load and control events fire.
        /// </summary>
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
            this.Subject_Id.SelectedIndexChanged += new System.EventHandler(this.Subject_Id_SelectedIndexChanged);
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            this.ButEditStu.Click += new System.EventHandler(this.ButEditStu_Click);
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            this.DropYear.SelectedIndexChanged += new EventHandler(DropYear_SelectedIndexChanged);
            this.DropAcademy.SelectedIndexChanged += new EventHandler(DropAcademy_SelectedIndexChanged);
            this.DropSpe.SelectedIndexChanged += new EventHandler(DropSpe_SelectedIndexChanged);
            this.DropClass.SelectedIndexChanged += new System.EventHandler(this.DropClass_SelectedIndexChanged);
            this.AllCheck.CheckedChanged += new System.EventHandler(this.AllCheck_CheckedChanged);
            this.ButInsert.Click += new System.EventHandler(this.ButInsert_Click);
            this.ButReturn.Click += new System.EventHandler(this.ButReturn_Click);
            this.DataGrid1.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
            this.DataGrid1.PreRender+=new EventHandler(DataGrid1_PreRender);
            this.DataGrid1.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_DeleteCommand);
            this.DataGrid1.SelectedIndexChanged += new EventHandler(DataGrid1_SelectedIndexChanged);
            pager.PageChanged += new WelroVex.PageChangedEventHandler(pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Keeps the paper list in step with the chosen subject.
        /// </summary>
        private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BindDropPaper();
        }
        /// <summary>
        /// 修改考试
        /// </summary>
        /// <param name="sender">方法发送方</param>
        /// <param name="e">事件对象</param>
        private void btn_Save_Click(object sender, System.EventArgs e)
        {
            // Request looks names up without regard to case, so this reads the same value as
            // Exam_id.
            string id = Request["Exam_Id"].ToString();

            // A positive count blocks the save, and the alert tells the user the exam is in
            // progress.
            if (exDal.GetStuExamCount(id) > 0)
            {
                Response.Write("<script>alert('该场考试正在进行中..现在不能修改!!!');</script>");
            }
            else
            {
                try
                {
                    // Both writes in UpdateExam run inside this try, so a failure in either one
                    // shows the failure alert.
                    UpdateExam();
                    Response.Write("<script>alert('修改成功!!')</script>");
                }
                catch
                {
                    Response.Write("<script>alert('修改失败!!')</script>");
                }
            }
        }
        /// <summary>
        /// This only switches panels. The student filters and list keep their state from earlier
        /// requests through view state.
        /// </summary>
        private void ButEditStu_Click(object sender, System.EventArgs e)
        {
            ExamPanel.Visible = false;
            StuPanel.Visible = true;
        }

        /// <summary>
        /// 往考试名单添加新纪录
        /// </summary>
        /// <param name="sender">方法发送方</param>
        /// <param name="e">事件对象</param>
        private void ButInsert_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Students can be added only while GetExamIfStart returns true; otherwise the
                // handler alerts and stops before any insert.
                if (!exDal.GetExamIfStart(this.ExamIdtxt.Text))
                {
                    Response.Write("<script>alert('考试已经开始,不能再添加考生!!');</script>");
                    return;
                }
                // The same addcount is passed by reference to every InsetExamStu call, and the
                // final alert shows whatever value it ends with. isflag turns false if any insert
                // returns false, and the loop still carries on with the rest.
                int addcount = 0;
                bool isflag = true;
                foreach (ListItem item in StuRadioList.Items)
                {
                    if (item.Selected)
                    {
                        ExamstuInfo inInfo = new ExamstuInfo();
                        // int.Parse throws when the exam id label is empty or not numeric, and the
                        // catch below then reports a failure and skips the whole insert.
                        inInfo.Exam_id =int.Parse(ExamIdtxt.Text);
                        inInfo.Person_id = item.Value;
                        if (!exDal.InsetExamStu(inInfo,ref addcount))
                        {
                             isflag = false;
                        }
                    }
                }
                // The duplicate warning appears in addition to the count alert, not instead of it.
                if (!isflag)
                {
                   Response.Write("<script>alert('部分学生已经在这次考试名单中了!!!不能重复添加!!!');</script>");
                }
                Response.Write("<script>alert('您又添加了'+' " + addcount + " '+'位学生参加这次考试!!');</script>");
                BindGrid();
                // Clears only the select-all box; the individual checked items stay selected.
                AllCheck.Checked=false;
            }
            catch
            {
                Response.Write("<script>alert('添加考生失败!!');</script>");
            }
        }
        private void DropSpe_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list and the select-all box stay hidden until a class is chosen, which shows
            // them again. GetStuName still rebinds the hidden list.
            StuRadioList.Visible = false;
            AllCheck.Visible = false;
            BindDropClass();
            GetStuName();
        }
        private void DropClass_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            StuRadioList.Visible = true;
            AllCheck.Visible = true;
            GetStuName();
        }
        private void AllCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checks or clears every item currently bound in the list, on the server side.
            if (AllCheck.Checked)
            {
                foreach (ListItem item in StuRadioList.Items)
                {
                    item.Selected=true;
                }
            }
            else
            {
                foreach (ListItem item in StuRadioList.Items)
                {
                    item.Selected=false;
                }
            }
        }
        /// <summary>
        /// 从考试名单删除学生
        /// </summary>
        /// <param name="sender">系统参数</param>
        /// <param name="e">事件对象</param>
        private void DataGrid1_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            try
            {
                // Cell 0 of the grid must hold the enrolment id (Examstu_id) that DelDate deletes by.
                string person_id=e.Item.Cells[0].Text;
                // Uses the same exam-wide check as saving, so no student can be removed while
                // GetStuExamCount is positive.
                string exam_id = Request["Exam_Id"].ToString();
                if (exDal.GetStuExamCount(exam_id) > 0)
                {
                    Response.Write("<script>alert('该学生正在进行考试,现在不能删除!!!');</script>");
                    return;
                }
                // Deletes using the grid's first cell text and the exam id from the query string.
                exDal.DelDate(person_id,exam_id);
                //跳转到第一页
                this.DataGrid1.CurrentPageIndex=0;
                // BindGrid reloads the count and the list, so the label reflects the removal.
                BindGrid();
            }
            catch
            {
                Response.Write("<script>alert('删除失败!!');</script>");
            }

        }
        private void Button1_Click(object sender, System.EventArgs e)
        {
            // Closes the browser window through a startup script.
            this.Page.RegisterStartupScript("", "<script>window.close();</script>");
        }

        private void ButReturn_Click(object sender, System.EventArgs e)
        {
            ExamPanel.Visible = true;
            StuPanel.Visible = false;
        }
        private void DataGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 处理换页
        /// </summary>
        /// <param name="sender">方法发送方</param>
        /// <param name="e">事件对象</param>
        private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
        {
            // Hides the student checkbox list while the grid moves to the requested page.
            StuRadioList.Visible = false;
            this.DataGrid1.CurrentPageIndex = e.NewPageIndex;
            BindGrid();
        }
        private void DropYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the student list with the new year filter.
            GetStuName();
        }
        private void DropAcademy_SelectedIndexChanged(object sender, EventArgs e)
        {
            StuRadioList.Visible = false;
            AllCheck.Visible = false;
            BindDropSpe();
            // The enrolled-student grid does not depend on the academy. This call only refreshes
            // it alongside the new filter lists.
            BindGrid();
            GetStuName();
        }
        private void DataGrid1_PreRender(object sender, EventArgs e) {
            //设置datagrid相应的样式翻页代码
            int iIndex = 1;
            // iIndex starts at 1, so i=0 gives iIndex 1 and class Row0, and i=1 gives iIndex 2 and
            // class Row1. Every row switches to SelRow on mouseover and returns to its own class
            // on mouseout. This runs at PreRender, after any rebind done in the event handlers.
            for (int i = 0; i < DataGrid1.Items.Count; i++) {
                if ((iIndex % 2) == 1) {
                    this.DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    this.DataGrid1.Items[i].CssClass = "Row0";
                    this.DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row0'");
                }
                else {
                    this.DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    this.DataGrid1.Items[i].CssClass = "Row1";
                    this.DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row1'");
                }
                iIndex ++ ;
            }
        }

        private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
        {
            // The new index is stored on the pager before rebinding, so BindCtrl3 receives the
            // pager already on that page.
            pager.CurrentPageIndex = e.NewPageIndex;
            BindGrid();
        }
    }
}
