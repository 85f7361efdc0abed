/*
 * Lists students' exam scores filtered by speciality, class, year, subject and exam, and can show
 * summary statistics or hand the filter to a report page. Every path builds an ExamScoreInfo from
 * the five dropdowns' selected values. BindGrid passes it to GetStuExamScore and binds the result
 * to DataGrid1 and the pager through conn.BindCtrl3, Button1 passes it to GetExamStat, and Button3
 * stores it in session. Filter changes reveal the search panel and refresh dependent lists before
 * the grid, while ExamPanel and PanelExamStat take turns being visible.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using Exam.Modules.DAL;
using WelroVex; 
namespace Exam.Modules.Sys
{
	/// <summary>
	/// Admin_ExamScore 的摘要说明。
	/// </summary>
	public class Admin_ExamScore : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList Subject_Id;
		protected System.Web.UI.WebControls.DropDownList DropSpe;//方向ID
		protected System.Web.UI.WebControls.DropDownList DropClass;
		protected System.Web.UI.WebControls.DropDownList DropExam;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Panel ExamPanel;
		protected System.Web.UI.WebControls.TextBox txtExamName;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.TextBox txtAvgScore;
		protected System.Web.UI.WebControls.TextBox txtStuCount;
		protected System.Web.UI.WebControls.TextBox txtPassCount;
		protected System.Web.UI.WebControls.Panel PanelExamStat;
		protected System.Web.UI.WebControls.TextBox txtNoPassCount;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

	
		/// <summary>
		/// exDal supplies every list and statistic; conn does the grid and pager binding.
		/// </summary>
		AdminExamDAL exDal=new AdminExamDAL();
		Config conn = new Config();
		protected System.Web.UI.WebControls.DropDownList DropYear;
		protected System.Web.UI.WebControls.Button Button4;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.HtmlControls.HtmlTableCell tbSearchPanel;
		protected WelroVex.AspNetPager pager;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding order matters: subjects are bound before exams because BindDropExam reads
			// the selected subject, and the grid comes last so it uses all initial selections. The
			// class list is not bound here, so it fills only after a speciality change.
			if(!IsPostBack)
			{
				tbSearchPanel.Style.Add("DISPLAY","none");
				BindDropSpe();
				BindDropSub();
				BindDropExam();
				BindGrid();
			}

		}

		private void BindGrid()
		{
			try
			{
          // The filter reads whatever each dropdown currently selects; on first load the
          // speciality is the blank item inserted at index 0.
          ExamScoreInfo ex=new ExamScoreInfo();
          ex.Class=DropClass.SelectedValue;
          ex.year=DropYear.SelectedValue;
          ex.Speciality=DropSpe.SelectedValue;
          ex.Subject_id=Subject_Id.SelectedValue;
          ex.Exam_id=DropExam.SelectedValue;
          ArrayList list=exDal.GetStuExamScore(ex);
          conn.BindCtrl3(list,DataGrid1,pager);
			}
			catch(Exception)
			{
				// Any failure while loading scores shows an alert rather than an error page.
				this.RegisterStartupScript("ExamScoreGridError","<script>alert('成绩数据加载失败');</script>");
			}
		}

		/// <summary>
		/// 绑定科目
		/// </summary>
		public void BindDropSub()
		{
			try
			{
				Subject_Id.DataSource =exDal.GetSubjectName();
				Subject_Id.DataTextField = "Name";
				Subject_Id.DataValueField = "Subject_Id";
				Subject_Id.DataBind();
			}
			catch(Exception)
			{
			}
		}


		private void BindDropSpe()
		{
			try
			{
				DropSpe.DataSource =exDal.GetPersonSpe();
				DropSpe.DataTextField = "Speciality";
				DropSpe.DataValueField = "Speciality";
				DropSpe.DataBind();
				// The blank item at index 0 becomes the default selection, so the first load
				// passes an empty speciality.
				DropSpe.Items.Insert(0,"");
			}
			catch(Exception)
			{
			}
		}

		private void BindDropClass()
		{
			try
			{
				// Classes are looked up for the selected speciality, so this runs after DropSpe
				// changes and before the grid rebinds.
				DropClass.DataSource =exDal.GetStuClass(DropSpe.SelectedValue);
				DropClass.DataTextField = "class";
				DropClass.DataValueField = "class";
				DropClass.DataBind();
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// 绑定考试
		/// </summary>
		public void BindDropExam()
		{
			try
			{
        // Exams are listed only for the currently selected subject.
        string subid=Subject_Id.SelectedValue;
				DropExam.DataSource =exDal.GetExamName(subid);
				DropExam.DataTextField = "Exam_name";
				DropExam.DataValueField = "Exam_id";
				DropExam.DataBind();
			}
			catch(Exception)
			{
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
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Subject_Id.SelectedIndexChanged += new System.EventHandler(this.Subject_Id_SelectedIndexChanged);
			this.DropExam.SelectedIndexChanged += new System.EventHandler(this.DropExam_SelectedIndexChanged);
			this.DropYear.SelectedIndexChanged += new System.EventHandler(this.DropYear_SelectedIndexChanged);
			this.DropSpe.SelectedIndexChanged += new System.EventHandler(this.DropSpe_SelectedIndexChanged);
			this.DropClass.SelectedIndexChanged += new System.EventHandler(this.DropClass_SelectedIndexChanged);
			this.DataGrid1.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
			this.DataGrid1.PreRender += new System.EventHandler(this.DataGrid1_PreRender);
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Button4.Click += new System.EventHandler(this.Button4_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		private void DropSpe_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Each filter change reveals the search panel, rebinds any list that depends on the
			// changed one, then reloads the grid from all selections.
			SetTdstyle();
			BindDropClass();
			BindGrid();
		}

		private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTdstyle();
			BindDropExam();
			BindGrid();
		}

		private void DropYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTdstyle();
			BindGrid();
		}

		private void DropClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTdstyle();
			BindGrid();
		}

		private void DropExam_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetTdstyle();
			BindGrid();
		}

		private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
        // The page index is set before rebinding so the grid shows the requested page.
        DataGrid1.CurrentPageIndex=e.NewPageIndex;
        BindGrid();
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			try
			{
      ExamScoreInfo ex=new ExamScoreInfo();
        ex.Class=DropClass.SelectedValue;
        ex.year=DropYear.SelectedValue;
        ex.Speciality=DropSpe.SelectedValue;
        ex.Subject_id=Subject_Id.SelectedValue;
        ex.Exam_id=DropExam.SelectedValue;
        // The statistics use the same filter as the grid; the results fill the text boxes, and the
        // statistics panel then replaces the grid panel.
        ExamStat stat=exDal.GetExamStat(ex);
        
        txtExamName.Text=stat.Exam_name;
        txtAvgScore.Text=stat.AvgScore.ToString();
        txtNoPassCount.Text=stat.NoPassStuCount.ToString();
        txtPassCount.Text=stat.PassStuCount.ToString();
        txtStuCount.Text=stat.StuCount.ToString();
        PanelExamStat.Visible=true;
        ExamPanel.Visible=false;
			}
			catch(Exception)
			{
				this.RegisterStartupScript("ExamStatError","<script>alert('统计数据加载失败');</script>");
			}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
        
          // Switches back from statistics to the grid panel without reloading data.
          PanelExamStat.Visible=false;
        ExamPanel.Visible=true;
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			ExamScoreInfo ex=new ExamScoreInfo();
      ex.Class=DropClass.SelectedValue;
      ex.year=DropYear.SelectedValue;
      ex.Speciality=DropSpe.SelectedValue;
      ex.Subject_id=Subject_Id.SelectedValue;
      ex.Exam_id=DropExam.SelectedValue;
      if(ex!=null)
      {
        // The filter is stored under "ExamScore" in session before the redirect, for use by the
        // report page.
        Session["ExamScore"]=ex;
      }
        Response.Redirect("ReportExamScore.aspx");
		}

		private void Button4_Click(object sender, System.EventArgs e)
		{
			BindGrid();
		}

		
		private void SetTdstyle()
		{
        
        // Clearing first removes the DISPLAY:none set on first load, leaving only DISPLAY:block.
        tbSearchPanel.Style.Clear();
        tbSearchPanel.Style.Add("DISPLAY","block");
		}

		private void ButShow_Click(object sender, System.EventArgs e)
		{
        tbSearchPanel.Style.Add("DISPLAY","block");
		}

		private void DataGrid1_PreRender(object sender, System.EventArgs e)
		{
			// count starts at 1, so the first row gets Row0, the second Row1, and so on; mouseover
			// sets SelRow and mouseout restores the row's own class.
			int count=1;
			// 循环，添加鼠标事件
			for(int i=0;i<DataGrid1.Items.Count;i++)
			{
				if(count%2==1)
				{
					DataGrid1.Items[i].Attributes.Add("onmouseover","this.className='SelRow'");
					DataGrid1.Items[i].CssClass="Row0";
					DataGrid1.Items[i].Attributes.Add("onmouseout","this.className='Row0'");
				}
				else
				{
					DataGrid1.Items[i].Attributes.Add("onmouseover","this.className='SelRow'");
					DataGrid1.Items[i].CssClass="Row1";
					DataGrid1.Items[i].Attributes.Add("onmouseout","this.className='Row1'");
				}
				count++;
			}
		}


    private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
    {
      // The external pager works like grid paging: store the new index, then rebind.
      pager.CurrentPageIndex=e.NewPageIndex;
      BindGrid();
    }
	}
}
