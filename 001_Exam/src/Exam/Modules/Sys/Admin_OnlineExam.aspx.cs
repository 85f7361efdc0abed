/*
 * Lets an administrator watch students who are sitting exams and change their submission state.
 * Filter lists for speciality, class, year, subject and exam feed BindGrid, which builds an
 * ExamScoreInfo from their selections. BindGrid then shows how many students are sitting and binds
 * the result list to DataGrid1 with the pager. Three panels share the page: StuPanel holds the
 * list, ExamPanel edits the row picked in the grid, and Panel1 edits a record typed in by exam id
 * and student id. Each action toggles their Visible flags and rebinds the grid, and the query
 * values SubjectName and ExamName can preselect the subject and exam on first load.
 */
namespace Exam.Modules.Sys
{
    using global::Exam.Modules.DAL;
    using System;
    using System.Collections;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using WelroVex;

    public class Admin_OnlineExam : Page
    {
        protected System.Web.UI.WebControls.Button btn_Save;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.Button Button3;
        protected System.Web.UI.WebControls.Button Button4;
        protected System.Web.UI.WebControls.Button ButKey;
        protected DropDownList DropClass;
        protected System.Web.UI.WebControls.DataGrid DataGrid1;
        protected System.Web.UI.WebControls.DropDownList DropExam;
        protected System.Web.UI.WebControls.DropDownList DropSpe;
        protected System.Web.UI.WebControls.DropDownList DropYear;
        protected System.Web.UI.WebControls.Label LabExamId;
        protected System.Web.UI.WebControls.Label LabPersonId;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected WelroVex.AspNetPager pager;
        protected System.Web.UI.WebControls.Panel ExamPanel;
        protected System.Web.UI.WebControls.TextBox ExamId2;
        protected System.Web.UI.WebControls.RadioButtonList RedExamKey;
        protected System.Web.UI.WebControls.RadioButtonList RedExamKey2;
        protected System.Web.UI.WebControls.Panel StuPanel;
        protected TextBox StuId2;
        protected DropDownList Subject_Id;
        protected HtmlTableCell tbSearchPanel;
        protected TextBox txtExamName, txtStuName;
        protected System.Web.UI.WebControls.Label CountStu;
        /// <summary>
        /// Both helpers are created for each page instance and carry all database access for this
        /// page.
        /// </summary>
        private AdminExamDAL exDal = new AdminExamDAL();
        private Config conn = new Config();
        /// <summary>
        /// These texts must equal what the grid shows in its submission column, because
        /// DataGrid1_SelectedIndexChanged compares the cell text against them to preselect a radio
        /// item.
        /// </summary>
        private const string ExamKeyTrue = "已交卷";
        private const string ExamKeyFalse = "未交卷";
        private const string ExamSeeTrue = "允许";
        private const string ExamSeeFalse = "未允许";

        private void BindDropClass()
        {
            try
            {
                // Classes depend on the chosen speciality, so this list is rebound whenever
                // DropSpe changes. It is not bound on first load, so the first grid uses an empty
                // class filter.
                this.DropClass.DataSource = this.exDal.GetStuClass(this.DropSpe.SelectedValue);
                this.DropClass.DataTextField = "class";
                this.DropClass.DataValueField = "class";
                this.DropClass.DataBind();
            }
            catch (Exception)
            {
            }
        }

        private void BindDropSpe()
        {
            try
            {
                this.DropSpe.DataSource = this.exDal.GetPersonSpe();
                this.DropSpe.DataTextField = "Speciality";
                this.DropSpe.DataValueField = "Speciality";
                this.DropSpe.DataBind();
                // An empty first entry makes the unfiltered choice the default.
                this.DropSpe.Items.Insert(0, "");
            }
            catch (Exception)
            {
            }
        }

        public void BindDropSub()
        {
            try
            {
                this.Subject_Id.DataSource = this.exDal.GetSubjectName();
                this.Subject_Id.DataTextField = "Name";
                this.Subject_Id.DataValueField = "Subject_Id";
                this.Subject_Id.DataBind();
                // Binding the subjects also rebinds the exam list for whichever subject is now
                // selected, which keeps the two lists in step.
                this.PaperNameBind();
            }
            catch (Exception)
            {
            }
        }

        private void BindGrid()
        {
            try
            {
                // The filter reads the current selection of every dropdown, so those lists must be
                // bound before this runs.
                ExamScoreInfo info = new ExamScoreInfo();
                info.Class = this.DropClass.SelectedValue;
                info.year = this.DropYear.SelectedValue;
                info.Speciality = this.DropSpe.SelectedValue;
                info.Subject_id = this.Subject_Id.SelectedValue;
                info.Exam_id = this.DropExam.SelectedValue;
                // The count comes back as a string and is compared with "0". "0" picks the no-exam
                // message, and any other value, for example "12", is placed inside the count
                // sentence.
                string stuCount = this.exDal.NowExamStuCount(info, 3);
                if (stuCount == "0")
                {
                    this.CountStu.Text = "当前没有正在进行的考试!!";
                }
                else
                {
                    this.CountStu.Text = "当前共有" + stuCount + "名学生在参加考试！";
                }
                ArrayList arrayList = this.exDal.GetStuExamScore(info, 1);
                // BindCtrl3 fills the grid and the pager from the same list.
                this.conn.BindCtrl3(arrayList, this.DataGrid1, this.pager);
            }
            catch (Exception)
            {
            }
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                ExamstuInfo model = new ExamstuInfo();
                // The ids come from the hidden labels filled when the row was selected. A
                // non-numeric exam id throws, and the empty catch then leaves the edit panel open.
                model.Exam_id = Convert.ToInt32(this.LabExamId.Text);
                model.Person_id = this.LabPersonId.Text;
                model.Exam_key = this.RedExamKey.SelectedValue;
                this.exDal.UpdateExamKey(model);
                this.ExamPanel.Visible = false;
                this.StuPanel.Visible = true;
                this.BindGrid();
                // Selecting a row only sets radio items and never clears them, so clearing them
                // after the save keeps the next row's preselection from mixing with this one.
                foreach (ListItem item in this.RedExamKey.Items)
                {
                    item.Selected = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            this.ExamPanel.Visible = false;
            this.StuPanel.Visible = true;
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            this.Panel1.Visible = false;
            this.StuPanel.Visible = true;
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            ExamstuInfo model = new ExamstuInfo();
            int examId;
            // Both fields must be filled and the exam id must parse as an integer. Otherwise the
            // click does nothing and the panel stays as it is.
            if ((this.ExamId2.Text == "") || (this.StuId2.Text == "") || !int.TryParse(this.ExamId2.Text, out examId))
            {
                return;
            }
            model.Exam_id = examId;
            model.User_id = this.StuId2.Text;
            model.Exam_key = this.RedExamKey2.SelectedValue;
            // This update is keyed by the student's user id, whereas btn_Save_Click uses the
            // person id taken from the grid.
            this.exDal.UpdateExamKeyStu(model);
            this.Panel1.Visible = false;
            this.StuPanel.Visible = true;
            this.BindGrid();
            string personId = this.conn.GetPersonId(this.StuId2.Text);
            this.ExamId2.Text = "";
            this.StuId2.Text = "";
            // Resets the form and puts the radio list back on its first item.
            this.RedExamKey2.Items[0].Selected = true;
        }

        private void ButKey_Click(object sender, EventArgs e)
        {
            this.Panel1.Visible = true;
            this.StuPanel.Visible = false;
        }

        private void DataGrid1_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
            this.DataGrid1.CurrentPageIndex = e.NewPageIndex;
            this.BindGrid();
        }

        private void DataGrid1_PreRender(object sender, EventArgs e)
        {
            // num starts at 1, so the first row gets Row0, the second Row1, and so on. Hovering
            // switches a row to SelRow, and leaving restores that row's own class.
            int num = 1;
            for (int i = 0; i < this.DataGrid1.Items.Count; i++)
            {
                if ((num % 2) == 1)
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
                num++;
            }
        }

        private void DataGrid1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Cells are read by position: 0 exam id, 1 student name, 6 exam name, 7 submission
                // text, 8 permission text and 9 person id. Reordering the grid columns breaks this
                // mapping.
                this.txtExamName.Text = this.DataGrid1.SelectedItem.Cells[6].Text;
                this.txtStuName.Text = this.DataGrid1.SelectedItem.Cells[1].Text;
                string examKey = this.DataGrid1.SelectedItem.Cells[7].Text;
                string examSee = this.DataGrid1.SelectedItem.Cells[8].Text;
                this.LabExamId.Text = this.DataGrid1.SelectedItem.Cells[0].Text;
                this.LabPersonId.Text = this.DataGrid1.SelectedItem.Cells[9].Text;
                // The submission text maps to radio value 1 or 0, and any other text leaves the
                // radio list unchanged.
                if (examKey == ExamKeyTrue)
                {
                    foreach (ListItem item in this.RedExamKey.Items)
                    {
                        if (item.Value == "1")
                        {
                            item.Selected = true;
                        }
                    }
                }
                if (examKey == ExamKeyFalse)
                {
                    foreach (ListItem item2 in this.RedExamKey.Items)
                    {
                        if (item2.Value == "0")
                        {
                            item2.Selected = true;
                        }
                    }
                }
                // Swaps the list view for the single-record editor.
                this.ExamPanel.Visible = true;
                this.StuPanel.Visible = false;
            }
            catch (Exception)
            {
            }
        }

        private void DropClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetTdstyle();
            this.BindGrid();
        }

        private void DropExam_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetTdstyle();
            this.BindGrid();
        }

        private void DropPaper_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetTdstyle();
            this.BindGrid();
        }

        private void DropSpe_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The class list is rebound before the grid, so the grid filters by the first class of
            // the new speciality.
            this.SetTdstyle();
            this.BindDropClass();
            this.BindGrid();
        }

        private void DropYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetTdstyle();
            this.BindGrid();
        }

        private void InitializeComponent()
        {
            this.btn_Save.Click += new EventHandler(this.btn_Save_Click);
            this.Button1.Click += new EventHandler(this.Button1_Click);
            this.Button3.Click += new EventHandler(this.Button3_Click);
            this.Button2.Click += new EventHandler(this.Button2_Click);
            this.ButKey.Click += new EventHandler(this.ButKey_Click);
            this.Subject_Id.SelectedIndexChanged += new EventHandler(this.Subject_Id_SelectedIndexChanged);
            this.DropExam.SelectedIndexChanged += new EventHandler(this.DropExam_SelectedIndexChanged);
            this.DropYear.SelectedIndexChanged += new EventHandler(this.DropYear_SelectedIndexChanged);
            this.DropSpe.SelectedIndexChanged += new EventHandler(this.DropSpe_SelectedIndexChanged);
            this.DropClass.SelectedIndexChanged += new EventHandler(this.DropClass_SelectedIndexChanged);
            this.DataGrid1.PageIndexChanged += new DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
            this.DataGrid1.PreRender += new EventHandler(this.DataGrid1_PreRender);
            this.DataGrid1.SelectedIndexChanged += new EventHandler(this.DataGrid1_SelectedIndexChanged);
            this.pager.PageChanged += new PageChangedEventHandler(this.pager_PageChanged);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // The pager keeps its own page index, which is set here before the grid is rebound.
            this.pager.CurrentPageIndex = e.NewPageIndex;
            this.BindGrid();
        }

        private void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                // The search panel starts hidden, and SetTdstyle shows it on the first filter
                // change.
                this.tbSearchPanel.Style.Add("DISPLAY", "none");
                this.BindDropSpe();
                // ShowExam runs before BindGrid so the grid uses any subject and exam preselected
                // from the query string.
                this.ShowExam();
                this.BindGrid();
            }
        }

        private void PaperNameBind()
        {
            this.DropExam.DataSource = this.exDal.GetNowExamName(this.Subject_Id.SelectedValue);
            this.DropExam.DataTextField = "Exam_name";
            this.DropExam.DataValueField = "Exam_id";
            this.DropExam.DataBind();
        }

        private void SetTdstyle()
        {
            // Clears any earlier inline styles, including the initial DISPLAY none, before showing
            // the panel.
            this.tbSearchPanel.Style.Clear();
            this.tbSearchPanel.Style.Add("DISPLAY", "block");
        }

        private void Subject_Id_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.SetTdstyle();
                this.PaperNameBind();
                this.BindGrid();
            }
            catch (Exception)
            {
            }
        }

        public void ShowExam()
        {
            // The subjects are bound first. Only when SubjectName is present is the first subject
            // whose text matches selected, and the exam list is then rebound for the selected
            // subject even if no subject matched.
            this.BindDropSub();
            if (base.Request["SubjectName"] != null)
            {
                foreach (ListItem item in this.Subject_Id.Items)
                {
                    if (item.Text == base.Request["SubjectName"])
                    {
                        this.Subject_Id.SelectedValue = item.Value;
                        break;
                    }
                }
                this.ShowExamName();
            }
        }

        public void ShowExamName()
        {
            try
            {
                string selectedValue = this.Subject_Id.SelectedValue;
                this.DropExam.DataSource = this.exDal.GetNowExamName(selectedValue);
                this.DropExam.DataTextField = "Exam_name";
                this.DropExam.DataValueField = "Exam_id";
                this.DropExam.DataBind();
                // ExamName preselects the first exam whose text matches, and otherwise the first
                // exam stays selected.
                if (base.Request["ExamName"] != null)
                {
                    foreach (ListItem item in this.DropExam.Items)
                    {
                        if (item.Text == base.Request["ExamName"])
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
