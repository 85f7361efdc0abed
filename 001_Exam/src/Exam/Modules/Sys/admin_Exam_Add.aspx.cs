/*
 * Creates an exam in two steps on one page. The first panel collects the name, start and end
 * times, subject and paper, saves them through AdminExamDAL.InsertExam, keeps the new exam id in
 * the ExamIdtxt label and then shows the second panel. There the academy, speciality, class and
 * year lists narrow a checkbox list of students; checked students are enrolled against that id,
 * and the grid of enrolled students supports paging and deletion. Each cascade step reads the
 * SelectedValue of the list above it, so the lists must be rebound from the top down. Label1 keeps
 * the subject id for the link back to the exam list.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Exam.Modules.DAL;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// admin_Exam_Add 的摘要说明。
	/// </summary>
	public class admin_Exam_Add : System.Web.UI.Page
	{
		protected Button btn_Save;
		protected Panel StuPanel;
		protected Panel ExamPanel;
		protected TextBox txtExamName;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected TextBox txtStartTime;
		protected TextBox txtEndTime;
		protected RequiredFieldValidator RequiredFieldValidator2;
		protected RequiredFieldValidator RequiredFieldValidator3;
		protected DropDownList DropYear;
		protected DropDownList DropClass;
		protected DropDownList DropSpe;
		protected Label ExamIdtxt;
		protected Button ButInsert;
		protected CheckBoxList StuRadioList;
		protected Label Label1;
		protected Button Button1;
		protected Label LabstuCount;
		protected DropDownList Subject_Id;
		protected DataGrid DataGrid1;
		protected Label LabCount;

		#region "私有变量"
        /// <summary>
        /// BindGrid uses this with pager to fill the enrolled-student grid.
        /// </summary>
        public Config conn = new Config();
        private PaperInfo pi = new PaperInfo();
		/// <summary>
		/// All lookups and writes on this page go through this one instance.
		/// </summary>
		private AdminExamDAL exDal=new AdminExamDAL();

		#endregion

		#region "自动调用主函数"
		#region "自动调用的几个页面主要函数"
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ExamPanel.Visible = true;
				StuPanel.Visible = false;

				// Binds from the top down: speciality reads the academy value, class reads the
				// speciality, and students read all of them. Each bind method catches and ignores
				// exceptions, so a failed lookup leaves its control as it was.
				BindAcademy();
				BindDropSub();
				BindDropSpe();
				BindDropClass();
				GetStuName();
			}
		}
		#endregion

		#region "页面内同种事件共用函数"
		public void BindDropSub()
		{
			try
			{
                Subject_Id.DataSource = exDal.GetSubjectName();
				Subject_Id.DataTextField="Name";
				Subject_Id.DataValueField="Subject_Id";
				Subject_Id.DataBind();
                // The blank first entry leaves no subject chosen, so no papers are loaded until a
                // subject is picked.
                Subject_Id.Items.Insert(0,""); 
				// A Subject_Id query value preselects the subject and loads its papers. A value
				// that is not in the list makes SelectedValue throw, and the empty catch then
				// leaves the papers unbound.
				if(Request["Subject_Id"] != null)
				{
					Subject_Id.SelectedValue = Request["Subject_Id"];
					BindDropPaper();
				}
			}
			catch(Exception )
			{
			}
		}
		private void BindAcademy()
		{
			try
			{
				// Text and value are both the Introduction column, so the selected value is the
				// faculty text itself, which BindDropSpe passes on.
				DropAcademy.DataSource = exDal.GetAcademy();
				DropAcademy.DataTextField="Introduction";
                DropAcademy.DataValueField = "Introduction";
				DropAcademy.DataBind();
			}
			catch(Exception )
			{
			}
		}
		private void BindDropPaper()
		{
			try
			{
				DropPaper.DataSource = exDal.GetPaperName(Subject_Id.SelectedValue);
				DropPaper.DataTextField="Paper_name";
				DropPaper.DataValueField="Paper_id";
				DropPaper.DataBind();
			}
			catch(Exception)
			{
			}
		}
		private void BindDropSpe()
		{
			try
			{
                string Academy = DropAcademy.SelectedValue;
				DropSpe.DataSource = exDal.GetPersonSpe(Academy);
                DropSpe.DataTextField = "Speciality";
                DropSpe.DataValueField = "Speciality";
				DropSpe.DataBind();
			}
			catch(Exception )
			{
			}
		}

		private void BindDropClass()
		{
			try
			{	
				DropClass.DataSource = exDal.GetStuClass(DropSpe.SelectedValue);
                DropClass.DataTextField = "class";
                DropClass.DataValueField = "class";
				DropClass.DataBind();
				// Inserted after DataBind so the empty entry is first and shows until a class is
				// chosen, which leaves the class filter blank for GetStuName.
				ListItem li=new ListItem();
				li.Text="";
				li.Value="";
				DropClass.Items.Insert(0,li);

			}
			catch(Exception)
			{
			}
		}
		private void GetStuName()
		{
			try
			{
				string Class = DropClass.SelectedValue ;
				string spec = DropSpe.SelectedValue ;
				string year = DropYear.SelectedValue;
                string academy = DropAcademy.SelectedValue;
				// The student list is filtered by class, speciality and year, while the count
				// label also passes the academy.
				StuRadioList.DataSource = exDal.GetStuName(Class,spec,year);
                LabstuCount.Text = exDal.GetStuCount(Class, spec, year, academy);
				StuRadioList.DataTextField="name";
				StuRadioList.DataValueField="Person_Id";
				StuRadioList.DataBind();


			}
			catch(Exception)
			{
			}
		}

        public void BindGrid()
        {
            try
            {
                // The count and the list are both keyed by the exam id held in ExamIdtxt, so they
                // depend on an exam having been saved first.
                LabCount.Text = exDal.GetExamStuCount(ExamIdtxt.Text);
                ArrayList arrList = exDal.GetExamStuInfo(ExamIdtxt.Text);
                conn.BindCtrl3(arrList, DataGrid1, pager);
            }
            catch (Exception)
            {
            }
        }

		#endregion
		#endregion

		#region web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Subject_Id.SelectedIndexChanged += new EventHandler(this.Subject_Id_SelectedIndexChanged);
			this.btn_Save.Click += new EventHandler(this.btn_Save_Click);
			this.DropYear.SelectedIndexChanged += new EventHandler(this.DropYear_SelectedIndexChanged);
			this.DropAcademy.SelectedIndexChanged += new EventHandler(this.DropAcademy_SelectedIndexChanged);
			this.DropSpe.SelectedIndexChanged += new EventHandler(this.DropSpe_SelectedIndexChanged);
			this.DropClass.SelectedIndexChanged += new EventHandler(this.DropClass_SelectedIndexChanged);
			this.AllCheck.CheckedChanged += new EventHandler(this.AllCheck_CheckedChanged);
			this.ButInsert.Click += new EventHandler(this.ButInsert_Click);
			this.Button1.Click += new EventHandler(this.Button1_Click);
			this.DataGrid1.PreRender += new EventHandler(this.DataGrid1_PreRender);
			this.DataGrid1.DeleteCommand += new DataGridCommandEventHandler(this.DataGrid1_DeleteCommand);
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion


		#region "页面,按钮,选项事件"
		#region "第一个Tabstrip事件"
		/// <summary>
		/// 保存数据
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			try
			{

				ExamInfo ei=new ExamInfo();
				ei.Exam_End_time=txtEndTime.Text;
				ei.Exam_start_time=txtStartTime.Text;
				ei.Exam_name=txtExamName.Text;
				ei.Paper_id=DropPaper.SelectedValue;
				ei.Subject_id=Subject_Id.SelectedValue;
                // The id that InsertExam returns is kept in the label so later postbacks for
                // enrolment, grid paging and deletion can use it.
                ExamIdtxt.Text = exDal.InsertExam(ei).ToString();
				ExamPanel.Visible=false;
                StuPanel.Visible = true;
                // Label1 keeps the subject so Button1 can return to the exam list filtered by it.
                Label1.Text = Subject_Id.SelectedValue;
			}
			catch(Exception)
			{
				// Any failure, including one from InsertExam, keeps the first panel visible and
				// only raises an alert.
				Response.Write("<script>alert('考试保存失败!');</script>");
			}
		}
		#endregion

		#region  "第二个Tabstrip事件"

		/// <summary>
		/// 增加考试学生
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButInsert_Click(object sender, System.EventArgs e)
		{
			try
			{
				
				// This value is passed by reference to every InsetExamStu call in the loop, so a
				// value set for one student is carried to the next.
				int classIdentify=0;
				foreach(ListItem li in StuRadioList.Items)
				{
					if(li.Selected)
					{
						ExamstuInfo es=new ExamstuInfo();
						// int.Parse throws when no exam has been saved yet, and the catch below
						// reports it, so nothing is enrolled.
						es.Exam_id=int.Parse(ExamIdtxt.Text);
						es.Person_id=li.Value;
                        // A false result alerts that this student is already in the exam. The loop
                        // continues, so one click can raise several alerts.
                        if (!exDal.InsetExamStu(es, ref classIdentify))
                        {
                            Response.Write("<script>alert('该考生已经参加了这次考试!');</script>");
                        }

					}

				}
                // The grid is rebound on both paths, so students enrolled before an exception
                // still appear.
                BindGrid();
			}
			catch(Exception)
			{
				Response.Write("<script>alert('添加考生失败!');</script>");
				BindGrid();
			}
		}

		private void AllCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(AllCheck.Checked)
				{
					foreach(ListItem li in this.StuRadioList.Items)
					{
						li.Selected=true;
					}
				}
				else
				{
					foreach(ListItem li in this.StuRadioList.Items)
					{
						li.Selected=false;
					}
				}

			}
			catch(Exception)
			{
			}
		}

		private void DropClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing the class shows the student list and the select-all box, which the
			// speciality and academy changes hide.
			StuRadioList.Visible = true;
			AllCheck.Visible = true;
            GetStuName();
			
		}

		private void DropSpe_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StuRadioList.Visible = false;
			AllCheck.Visible = false;
			// The class list depends on the speciality, so it is rebound before the students are
			// reloaded.
			BindDropClass();
            GetStuName();
		}

		
		private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindDropPaper();
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_Exam.aspx?Subject_Id=" + Label1.Text);
		}
		#endregion
		private void DropYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GetStuName();
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_Exam.aspx");
		}
		#endregion


        private void DataGrid1_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            try
            {
                // The first grid cell holds the enrolment id (Examstu_id) of the row being deleted.
                string sID = ((TableRow)e.Item).Cells[0].Text;
                string Eid = ExamIdtxt.Text;
                exDal.DelDate(sID, Eid);
                // Returns to the first page before rebinding, so the grid is not left on a page
                // that the deletion may have emptied.
                DataGrid1.CurrentPageIndex = 0;
                BindGrid();
            }
            catch (Exception)
            {
                Response.Write("<script>alert('删除失败!');</script>");
                BindGrid();
            }
        }


        /// <summary>
        /// The faculty change cascades into specialities and then the class list.
        /// </summary>
        private void DropAcademy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            StuRadioList.Visible = false;
            AllCheck.Visible = false;
            // Order matters: speciality reads the new academy, class reads the new speciality, and
            // the student list reads all of them.
            BindDropSpe();
            BindDropClass();
            BindGrid();
            GetStuName();
        }

        private void DataGrid1_PreRender(object sender, EventArgs e)
        {
            // A 1-based counter gives item 0 the Row0 class, item 1 Row1 and item 2 Row0 again.
            // Every row switches to SelRow on hover and returns to its own class on mouse-out.
            int iItemLoop = 1;
            for (int i = 0; i < DataGrid1.Items.Count; i++)
            {
                if (iItemLoop % 2 == 1)
                {
                    DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    DataGrid1.Items[i].CssClass = "Row0";
                    DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row0'");
                }
                else
                {
                    DataGrid1.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    DataGrid1.Items[i].CssClass = "Row1";
                    DataGrid1.Items[i].Attributes.Add("onmouseout", "this.className='Row1'");
                }
                iItemLoop++;
            }
        }

        private void pager_PageChanged(Object src,WelroVex.PageChangedEventArgs e)
		{
			// The new index is stored first so BindGrid, which passes pager to BindCtrl3, sees the
			// requested page.
			pager.CurrentPageIndex=e.NewPageIndex;
            BindGrid();
		}

        protected WelroVex.AspNetPager pager;
        protected DropDownList DropPaper;
        private void LinkButton1_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("admin_Paper.aspx?addpaper=1&Subject_Id=" + Subject_Id.SelectedValue);
        }
        protected DropDownList DropAcademy;
        protected CheckBox AllCheck;
	}
}
