/*
 * Serves a marking page for exam papers. The subject, exam, year, speciality and class drop-downs
 * feed BindGrid, which fetches student exam scores and pages them in memory through pagerBind
 * before binding DataGrid1. Choosing a row opens the paper panel, but only once the exam has ended
 * and the student has score rows; it then auto-marks the selected question type and shows that
 * type's questions in one of four DataLists, picked by basictype "1" to "4". The hidden labels
 * Person_Id, ExamID, paperId, lblTypeid and basictype carry the current student, exam, paper and
 * type across postbacks, so they must be set before any list is bound. A Person_id query string
 * instead opens straight into a read-only view of the two objective types and sums their shown
 * scores.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace Exam.Modules.Sys
{
	/// <summary>
	/// Read_Paper 的摘要说明。
	/// </summary>
	public class Read_Paper : System.Web.UI.Page
	{
		protected DropDownList Subject_Id;
		protected Panel ExamPanel;
		protected DropDownList ddlExam;
		protected DropDownList ddlYear;
		protected DropDownList ddlSpe;
		protected DropDownList ddlClass;
		protected DataGrid DataGrid1;
		protected Label isExam;
		protected Label Person_Id;
		protected Label ExamID;
		protected Label paperId;
		protected DataList dltsel;
		protected Panel Plsel;
		protected DataList dltSelMore;
		protected Panel PlSelMore;
		protected DataList dltFillAVacancy;
		protected Panel PlFillAVacancy;
		protected DataList dltDiscuss;
		protected Panel PlDiscuss;
		protected Button btnSave;
		protected Panel PaperPane;
		protected Label Label1;
		protected Label Label2;
		protected HtmlTableCell tbSearchPanel;
		protected DropDownList ddlTypeID;
		protected Label basictype;
		protected Label lblTypeid;
		protected Label lblselType;
		protected Label lblSelMoreType;
		protected Label lblFillAVacancyType;
		protected Label lblDiscussType;
		protected WelroVex.AspNetPager pager;
		protected Label isstu;
		protected Button ButOut;
	
		/// <summary>
		/// These data-access objects are created with each page instance, and every handler below
		/// uses them.
		/// </summary>
		global::Exam.Modules.DAL.PaperQuestionDAL pqDAL=new global::Exam.Modules.DAL.PaperQuestionDAL();
		global::Exam.Modules.DAL.AdminExamDAL exDal=new global::Exam.Modules.DAL.AdminExamDAL();
		global::Exam.Modules.DAL.QuestionDAL _QuestionDAL=new global::Exam.Modules.DAL.QuestionDAL();
		global::Exam.Modules.DAL.SubjectDAL sDAL=new global::Exam.Modules.DAL.SubjectDAL();
		global::Exam.Modules.DAL.QuestionTypeDAL _QuestionTypeDAL=new global::Exam.Modules.DAL.QuestionTypeDAL();
		global::Exam.Modules.DAL.StuScoreDAL ssDAL=new global::Exam.Modules.DAL.StuScoreDAL();
		/// <summary>
		/// The setup runs only on the first request; postbacks rely on view state of the drop-downs
		/// and hidden labels.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				
			  ddlSubject_Id();
			  // Hides the search cell until a year, speciality or class change calls Loadtd.
			  tbSearchPanel.Style.Add("DISPLAY", "none");
			  // The exam list depends on the subject selected by the binding just above, and
			  // BindGrid reads both, so this order must hold.
			  ddlExamBind(Subject_Id.SelectedValue);
			  BindGrid();
			  isstu.Visible=false;
			  ExamPanel.Visible=true;
			  PaperPane.Visible=false;
				if(Request.QueryString["Person_id"]!=null)
				{//查询页
					isstu.Visible=true;
					isstu.Text="<FONT size='9'>" +
					@"学生客观题得分查询</FONT>";

					// The id is HTML-encoded before it is stored, and that stored text is what
					// every later DAL call receives.
					Person_Id.Text=HttpUtility.HtmlEncode(Request.QueryString["Person_id"].Trim());
					ExamPanel.Visible=false;
					PaperPane.Visible=true;
					if(Request.QueryString["Exam_id"]!=null)
					{
						ExamID.Text=HttpUtility.HtmlEncode(Request.QueryString["Exam_id"].Trim());
						// DataListBind needs paperId to fetch the paper's questions.
						paperId.Text=exDal.GetExamPaperId(ExamID.Text);//得到试卷id
					}
					// Only objective types are offered here, so the first item that lblTypeid
					// takes is one of them.
					ddlImpersonalityTypeIDBind();
                    lblTypeid.Text=ddlTypeID.SelectedValue;
					basictype.Text=_QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
					// If Exam_id was absent, ExamID still holds whatever text the markup gave it.
					AutoPaperScore(basictype.Text,Person_Id.Text,ExamID.Text);//自动阅客观题
					initDataList();
					// Plsel is the default panel; DataListBindBytype replaces it only when
					// basictype is one of "1" to "4".
					Plsel.Visible=true;
					DataListBind();
					// Both sums run whatever type was bound, and they overwrite the "marking
					// finished" text that AutoPaperScore put in Label1 and Label2; a list with no
					// items shows " 0分".
					aggregateSelScore();
					aggregateSelMoreScore();
					// The view mode has no saving.
					btnSave.Visible=false;
				}
			   // Request["Out"] looks in the query string, form, cookies and server variables; it
			   // shows the close button.
			   if(Request["Out"]!=null)
					ButOut.Visible=true;
			}
		}
		/// <summary>
		/// Builds the filter from five drop-downs, including the blank first speciality. The grid
		/// receives only the current page's slice.
		/// </summary>
		private void BindGrid()
		{

			global::Exam.Modules.DAL.ExamScoreInfo StuExamScore=new global::Exam.Modules.DAL.ExamScoreInfo();
			StuExamScore.Class=ddlClass.SelectedValue;
			StuExamScore.year=ddlYear.SelectedValue;
			StuExamScore.Speciality=ddlSpe.SelectedValue;
			StuExamScore.Subject_id=Subject_Id.SelectedValue;
			StuExamScore.Exam_id=ddlExam.SelectedValue;
			DataGrid1.DataSource=pagerBind(exDal.GetStuExamScore(StuExamScore),pager);
			DataGrid1.DataBind();
			
		}
		#region ddl绑定
		private void ddlExamBind(string SubjectId)
		{
			ddlExam.DataSource=exDal.GetExamName(SubjectId);
			ddlExam.DataTextField="Exam_name";
			ddlExam.DataValueField="Exam_id";
			ddlExam.DataBind();
		}
		/// <summary>
		/// Whichever subject ends up selected after binding is the one ddlExamBind and BindGrid
		/// use.
		/// </summary>
		private void ddlSubject_Id()
		{
			ArrayList list=sDAL.GetSubjectInfo("");
			Subject_Id.DataSource=list;
			Subject_Id.DataTextField="Name";
			Subject_Id.DataValueField="Subject_Id";
			Subject_Id.DataBind();
			
		}
		private void ddlImpersonalityTypeIDBind()
		{ 
			ArrayList List=_QuestionTypeDAL.GetQuestionType();
			ddlTypeID.DataSource=ImpersonalityType(List);
			ddlTypeID.DataTextField="type_name";
			ddlTypeID.DataValueField="type_id";
			ddlTypeID.DataBind();
		}
		/// <summary>
		/// Keeps, in their original order, only the types whose basictype text matches one of the
		/// two category strings. An empty input gives an empty drop-down.
		/// </summary>
		private ArrayList ImpersonalityType(ArrayList List)
		{
			ArrayList tpList=new ArrayList();
		  for(int i=0;i<List.Count;i++)
		  {
			  global::Exam.Modules.DAL.QuestionType qt=new global::Exam.Modules.DAL.QuestionType();
			  qt=(global::Exam.Modules.DAL.QuestionType)List[i];
			  if(qt.basictype=="单选类题型" || qt.basictype=="多选类题型" )
			  {
				  tpList.Add(qt);
			  }



		  }
			return tpList;
		}
		/// <summary>
		/// The marker's path offers every question type, unlike the filtered list used in the query
		/// view.
		/// </summary>
		private void ddlTypeIDBind()
		{ 
			ArrayList List=_QuestionTypeDAL.GetQuestionType();
			ddlTypeID.DataSource=List;
			ddlTypeID.DataTextField="type_name";
			ddlTypeID.DataValueField="type_id";
			ddlTypeID.DataBind();
		}
		private void ddlSpeBind()
		{
			ddlSpe.DataSource=exDal.GetPersonSpe();
			ddlSpe.DataTextField="Speciality";
			ddlSpe.DataValueField="Speciality";
			ddlSpe.DataBind();
			// Inserting at index 0 makes the blank entry the default, so a speciality can be left
			// unchosen.
			ddlSpe.Items.Insert(0,"");
		}
		private void ddlClassBind()
		{
			// Classes depend on the current speciality, so ddlSpe must already be set.
			ddlClass.DataSource=exDal.GetStuClass(ddlSpe.SelectedValue);
			ddlClass.DataTextField="class";
			ddlClass.DataValueField="class";
			ddlClass.DataBind();
		}
		#endregion
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so that the event wiring, including the Load handler,
			// is in place before the base class raises later page events.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Subject_Id.SelectedIndexChanged += new System.EventHandler(this.Subject_Id_SelectedIndexChanged);
			this.ddlExam.SelectedIndexChanged += new System.EventHandler(this.ddlExam_SelectedIndexChanged);
			this.ddlYear.SelectedIndexChanged += new System.EventHandler(this.ddlYear_SelectedIndexChanged);
			this.ddlSpe.SelectedIndexChanged += new System.EventHandler(this.ddlSpe_SelectedIndexChanged);
			this.ddlClass.SelectedIndexChanged += new System.EventHandler(this.ddlClass_SelectedIndexChanged);
			this.DataGrid1.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemCreated);
			this.DataGrid1.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
			this.DataGrid1.PreRender += new System.EventHandler(this.DataGrid1_PreRender);
			this.DataGrid1.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_EditCommand);
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
			this.ddlTypeID.SelectedIndexChanged += new System.EventHandler(this.ddlTypeID_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.dltsel.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltsel_ItemDataBound);
			this.dltSelMore.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltSelMore_ItemDataBound);
			this.dltFillAVacancy.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltFillAVacancy_ItemDataBound);
			this.dltDiscuss.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltDiscuss_ItemDataBound);
			this.ButOut.Click += new System.EventHandler(this.ButOut_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 事件重载
		private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string SubjectId=Subject_Id.SelectedValue;
			// Rebinding exams first makes the grid filter use an exam that belongs to the new
			// subject.
			ddlExamBind(SubjectId);
			BindGrid();

		}
		//重载考试列表事件
		private void ddlExam_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindGrid();
		
		}
		//重载专业列表事件
		private void ddlSpe_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ddlClassBind();
			Loadtd();
			BindGrid();
			
		}
		//重载年级列表事件
		private void ddlYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A year change rebinds specialities but not classes, so ddlClass keeps its previous
			// items.
			ddlSpeBind();
			Loadtd();
			BindGrid();
		}
		//重载班级列表事件
		private void ddlClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Loadtd();
			BindGrid();
		}	
	
		//打开学生试卷阅卷
		private void DataGrid1_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The exam id comes from the grid's data keys and the person id from cell 7, so the
			// grid's column order must keep the person id there.
			string ExamId=DataGrid1.DataKeys[e.Item.ItemIndex].ToString();
			string PersonId=e.Item.Cells[7].Text;
			DateTime ExamEnd_time=Convert.ToDateTime(this.exDal.GetExamEnd_time(ExamId));
			if(DateTime.Now>ExamEnd_time)
			{
				// A student with zero score rows for the exam is reported as absent, and the paper
				// is not opened.
				if(this.ssDAL.GetstuScoreInfoCount(PersonId,ExamId)==0)
				{
					Response.Write("<script>alert('该学生缺考');</script>");
				}
				else
				{
					ExamPanel.Visible=false;
					PaperPane.Visible=true;
					if(ExamId!=null)
					{
						ExamID.Text=ExamId;
						paperId.Text=exDal.GetExamPaperId(ExamID.Text);//得到试卷id
					}
					if(PersonId!=null)
					{
						Person_Id.Text=PersonId;
					}
					// lblTypeid and basictype must be set before AutoPaperScore and DataListBind,
					// which both read them.
					ddlTypeIDBind();
					lblTypeid.Text=ddlTypeID.SelectedValue;
					basictype.Text=_QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
					AutoPaperScore(basictype.Text,Person_Id.Text,ExamID.Text);//自动阅客观题
					initDataList();
					Plsel.Visible=true;
					DataListBind();
				}
			}
			else
			{
				Response.Write("<script>alert('该场考试还没结束,不能阅卷');</script>");
			}

			if(e.Item.ItemType == ListItemType.Header )
			{
				e.Item.Style.Add("position","relative;top:expression(document.all['dgBHGJBSZ'].offsetParent.scrollTop);");
			}
		}
		//自动阅卷
		private void AutoPaperScore(string basictypeid,string personid,string examid)
		{
			if( basictypeid.Length>0)
			if(basictypeid=="1")
			{
				Label1.Text="机器阅卷结束";
				ssDAL.AutoScore(lblTypeid.Text,personid,examid,basictypeid);
			}
				else	if(basictypeid=="2")
			{
						Label2.Text="机器阅卷结束";
				ssDAL.AutoScore(lblTypeid.Text,Person_Id.Text,ExamID.Text,basictypeid);
			}
		}
		//加载表格
		private void Loadtd()
		{
			// Clearing first removes the earlier display:none before block is added.
			tbSearchPanel.Style.Clear();
			tbSearchPanel.Style.Add("DISPLAY", "block");
		}
		//显示试题信息
		private void DataListBind()
		{
			ArrayList PQList=new ArrayList();
			// Questions are fetched for the current paper and the current type id, then routed by
			// basictype.
			PQList=pqDAL.GetPaperQuestionInfobyIDOrPaperid(paperId.Text,lblTypeid.Text);
			DataListBindBytype(basictype,ddlTypeID.SelectedItem.Text,PQList);
			
		}
		//分页对List绑定
		private ArrayList pagerBind(ArrayList List,WelroVex.AspNetPager pager)
		{   
			// RecordCount is set before the slice is taken and before the info text reads the page
			// counts.
			pager.RecordCount=List.Count;
			int index;
			
			index=pager.PageSize *(pager.CurrentPageIndex-1);
			if(index<0) index=0; 
			ArrayList pagerList=new ArrayList(); 
			if(List.Count<=index)
			{
				pager.CurrentPageIndex=1;
				index=0;
			}
			if(List.Count>=index)  
			{ 
				int length=List.Count-index;                     
				int listIndex=index; 
				for(int i=0;i<length; i++) 
				{ 
					if(i>=pager.PageSize) break; 
					pagerList.Add(List[listIndex]);                            
					listIndex++; 
				} 
				pager.CustomInfoText = "记录总数：<font color=\"blue\"><b>"+ pager.RecordCount.ToString()+"</b></font>"; 
				pager.CustomInfoText+= " 总页数：<font color=\"blue\"><b>"+ pager.PageCount.ToString()+"</b></font>"; 
				pager.CustomInfoText+= " 当前页：<font color=\"red\"><b>"+ pager.CurrentPageIndex.ToString()+"</b></font>";
				return pagerList; 
			} 
			else
			{
				return List;
			}
		}
		//根据试题类型的basictype值对dltList赋值
		private void DataListBindBytype(Label basictype,string typename,ArrayList PQList)
		{
			if(basictype.Text=="1")
			{
				initDataList();
				Plsel.Visible=true;
				lblselType.Text=typename;
				dltsel.DataSource=PQList;
				dltsel.DataBind();
			}
			if(basictype.Text=="2")
			{
				initDataList();
				PlSelMore.Visible=true;
				lblSelMoreType.Text=typename;
				dltSelMore.DataSource=PQList;
				dltSelMore.DataBind();
			}
			if(basictype.Text=="3")
			{initDataList();
				PlFillAVacancy.Visible=true;
				lblFillAVacancyType.Text=typename;
				dltFillAVacancy.DataSource=PQList;
				dltFillAVacancy.DataBind();
			}
			if(basictype.Text=="4")
			{
				initDataList();
				PlDiscuss.Visible=true;
				lblDiscussType.Text=typename;
				dltDiscuss.DataSource=PQList;
				dltDiscuss.DataBind();
			}

		}
		private void initDataList()
		{
			Plsel.Visible=false;
			PlSelMore.Visible=false;
			PlFillAVacancy.Visible=false;
			PlDiscuss.Visible=false;
		}
		/// <summary>
		/// Adds the integer score labels and skips blank ones; for example "2", "" and "3" give "
		/// 5分". Text that is not an integer makes Convert.ToInt32 throw.
		/// </summary>
		private void aggregateSelScore()
		{
			int sum=0;
			foreach(DataListItem Item in dltsel.Items)
			{
				Label paperscore=(Label)Item.FindControl("lblselS");
				if(paperscore!=null)
					if(paperscore.Text!="")
						sum+=Convert.ToInt32(paperscore.Text);
			}
			Label1.Text=" "+sum.ToString()+"分";
		}
		private void aggregateSelMoreScore()
		{
			int sum=0;
			foreach(DataListItem Item in dltSelMore.Items)
			{
				Label paperscore=(Label)Item.FindControl("SelMoreS");
				if(paperscore!=null)
				if(paperscore.Text!="")
					sum+=Convert.ToInt32(paperscore.Text);
			}
			Label2.Text=" "+sum.ToString()+"分";
		}
		/// <summary>
		/// For each item with a non-blank text box, maps the paper-question id to its question id,
		/// loads the student's score row, stores the typed text as the score and saves it. This has
		/// to run before the list is rebound, because rebinding replaces the items and the typed
		/// values with them.
		/// </summary>
		private void UpdateFillAVacancy()
		{
			foreach(DataListItem Item in dltFillAVacancy.Items)
			{
				TextBox paperscore=(TextBox)Item.FindControl("txtFillAVacancy");
				Label qid=(Label)Item.FindControl("lblQID2");
				if (paperscore.Text.Trim()!="") 
				{
					global::Exam.Modules.DAL.QuestionInfo qinfo=new global::Exam.Modules.DAL.QuestionInfo();
					qinfo=pqDAL.GetPaperQuestionInfoByPQid(qid.Text);
					global::Exam.Modules.DAL.StuScoreInfo stuScoreinfo=new global::Exam.Modules.DAL.StuScoreInfo();
					stuScoreinfo=ssDAL.GetstuScoreInfoID(Person_Id.Text,ExamID.Text,qinfo.Question_Id.ToString());
					stuScoreinfo.Score=paperscore.Text;
					ssDAL.UpdatestuScoreInfoScore(stuScoreinfo);
				}
			}
		}
		/// <summary>
		/// Does the same for the discussion list: for each non-blank text box it looks up the
		/// question, sets the student's score row from the text and saves it.
		/// </summary>
		private void UpdateDiscuss()
		{
			foreach(DataListItem Item in dltDiscuss.Items)
			{
				TextBox paperscore=(TextBox)Item.FindControl("txtDiscuss");
				Label qid=(Label)Item.FindControl("lblQID3");
				if (paperscore.Text.Trim()!="") 
				{
					global::Exam.Modules.DAL.QuestionInfo qinfo=new global::Exam.Modules.DAL.QuestionInfo();
					qinfo=pqDAL.GetPaperQuestionInfoByPQid(qid.Text);
					global::Exam.Modules.DAL.StuScoreInfo stuScoreinfo=new global::Exam.Modules.DAL.StuScoreInfo();
					stuScoreinfo=ssDAL.GetstuScoreInfoID(Person_Id.Text,ExamID.Text,qinfo.Question_Id.ToString());
					stuScoreinfo.Score=paperscore.Text;
					ssDAL.UpdatestuScoreInfoScore(stuScoreinfo);
				}
			}
		}
#endregion
		#region 分页事件
		private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			DataGrid1.CurrentPageIndex=e.NewPageIndex;
			BindGrid();
		}
		#endregion
		#region 试题信息 绑定事件
		/// <summary>
		/// Each item costs two DAL lookups. The stored score replaces the label text only when it
		/// is non-blank, so otherwise the label keeps its template value.
		/// </summary>
		private void dltsel_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			Label qid=(System.Web.UI.WebControls.Label)e.Item.FindControl("lblQID");
			Label paperscore=(System.Web.UI.WebControls.Label)e.Item.FindControl("lblselS");
			if(paperscore!=null)
			{
				global::Exam.Modules.DAL.QuestionInfo qinfo=new global::Exam.Modules.DAL.QuestionInfo();
				qinfo=pqDAL.GetPaperQuestionInfoByPQid(qid.Text);
				global::Exam.Modules.DAL.StuScoreInfo stuScoreinfo=new global::Exam.Modules.DAL.StuScoreInfo();
				stuScoreinfo=ssDAL.GetstuScoreInfoID(Person_Id.Text,ExamID.Text,qinfo.Question_Id.ToString());
				if(stuScoreinfo.Score!=null && stuScoreinfo.Score.Trim()!="")
				{
					paperscore.Text=stuScoreinfo.Score;
				}
			}		
		}

		private void dltSelMore_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			Label qid=(System.Web.UI.WebControls.Label)e.Item.FindControl("lblQID1");
			Label Score=(System.Web.UI.WebControls.Label)e.Item.FindControl("SelMoreS");
			if(Score!=null)
			{
				global::Exam.Modules.DAL.QuestionInfo qinfo=new global::Exam.Modules.DAL.QuestionInfo();
				qinfo=pqDAL.GetPaperQuestionInfoByPQid(qid.Text);
				global::Exam.Modules.DAL.StuScoreInfo stuScoreinfo=new global::Exam.Modules.DAL.StuScoreInfo();
				stuScoreinfo=ssDAL.GetstuScoreInfoID(Person_Id.Text,ExamID.Text,qinfo.Question_Id.ToString());
				if(stuScoreinfo.Score!=null && stuScoreinfo.Score.Trim()!="")
				{
					Score.Text=stuScoreinfo.Score;
				}
			}
		}

		/// <summary>
		/// The reference and student answers are shown only when the student gave a non-blank
		/// answer; the score label is filled the same way as in the objective lists.
		/// </summary>
		private void dltFillAVacancy_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{ Label qid=(System.Web.UI.WebControls.Label)e.Item.FindControl("lblQID2");
			Label FillAVacancyA=(System.Web.UI.WebControls.Label)e.Item.FindControl("FillAVacancyA");
			Label FVStuA=(System.Web.UI.WebControls.Label)e.Item.FindControl("FVStuA");
			Label Score=(System.Web.UI.WebControls.Label)e.Item.FindControl("FillAVacancyS");
			global::Exam.Modules.DAL.QuestionInfo qinfo=new global::Exam.Modules.DAL.QuestionInfo();
			qinfo=pqDAL.GetPaperQuestionInfoByPQid(qid.Text);
			global::Exam.Modules.DAL.StuScoreInfo stuScoreinfo=new global::Exam.Modules.DAL.StuScoreInfo();
			stuScoreinfo=ssDAL.GetstuScoreInfoID(Person_Id.Text,ExamID.Text,qinfo.Question_Id.ToString());
			if(stuScoreinfo.Answer.Trim()!="")
			{
				FillAVacancyA.Text=qinfo.Answer;
				FVStuA.Text=stuScoreinfo.Answer;
			}
			if(stuScoreinfo.Score!=null && stuScoreinfo.Score.Trim()!="")
			{
				Score.Text=stuScoreinfo.Score;
			}
		}

		/// <summary>
		/// Fills the discussion item the way the fill-in handler does, using the DiscussA and
		/// DisStuA labels for the two answers.
		/// </summary>
		private void dltDiscuss_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{ Label qid=(System.Web.UI.WebControls.Label)e.Item.FindControl("lblQID3");
			Label Score=(System.Web.UI.WebControls.Label)e.Item.FindControl("DiscussS");
			global::Exam.Modules.DAL.QuestionInfo qinfo=new global::Exam.Modules.DAL.QuestionInfo();
			qinfo=pqDAL.GetPaperQuestionInfoByPQid(qid.Text);
			global::Exam.Modules.DAL.StuScoreInfo stuScoreinfo=new global::Exam.Modules.DAL.StuScoreInfo();
			stuScoreinfo=ssDAL.GetstuScoreInfoID(Person_Id.Text,ExamID.Text,qinfo.Question_Id.ToString());
			if(stuScoreinfo.Answer.Trim()!="")
			{
				((Label)e.Item.FindControl("DiscussA")).Text=qinfo.Answer;
				((Label)e.Item.FindControl("DisStuA")).Text=stuScoreinfo.Answer;
			}
			if(stuScoreinfo.Score!=null && stuScoreinfo.Score.Trim()!="")
			{
				Score.Text=stuScoreinfo.Score;
			}
		}
		#endregion
		#region 阅卷保存
		private void btnSave_Click(object sender, System.EventArgs e)
		{ 
			//流程 ：保存主观阅卷->汇总该考生成绩->更新考生考试表成绩->加载考生考试表到dgList中
			UpdateFillAVacancy();
			UpdateDiscuss();
			//汇总学生分数，更新考生考试表
			string sum=ssDAL.GetstusumScorebyStuidAndExamid(Person_Id.Text,ExamID.Text);
			exDal.UpdateExamScore(ExamID.Text,Person_Id.Text,sum);
			PaperPane.Visible=false;
			ExamPanel.Visible=true;
			// Returning to the grid and rebinding it shows the updated exam total.
			BindGrid();
		}
		#endregion
        /// <summary>
        /// Gives rows alternating classes from a 1-based counter: row 1 gets Row0, row 2 gets Row1,
        /// and so on. Mouse-out restores each row's own class after the hover class SelRow.
        /// </summary>
        private void DataGrid1_PreRender(object sender, System.EventArgs e)
        {
            int rownum;
            rownum=1;
            for (int i=0;i<DataGrid1.Items.Count;i++)
            { 

            if((rownum%2)==1)
            {
                DataGrid1.Items[i].Attributes.Add("onmouseover","this.className='SelRow'");
                DataGrid1.Items[i].CssClass="Row0"; 
                DataGrid1.Items[i].Attributes.Add("onmouseout","this.className='Row0'");
             }
            else
            {
                DataGrid1.Items[i].Attributes.Add("onmouseover","this.className='SelRow'");
                DataGrid1.Items[i].CssClass = "Row1";
                DataGrid1.Items[i].Attributes.Add("onmouseout","this.className='Row1'");
            }
            rownum=rownum+1;
            }

        }

		#region 保存学生试卷操作
		private void UpdateStuPaperInfo()
		{
			// When this is called from the type change, lblTypeid still holds the previous type,
			// so the scores saved are those of the list still on screen.
			string basictype=_QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
			UpdateListBybasictype(basictype);
		}
		#endregion

		
		private void DataGrid1_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		
		}

		private void ddlTypeID_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The old list is saved before lblTypeid changes; the new type is then auto-marked and
			// bound.
			UpdateStuPaperInfo();
			lblTypeid.Text=ddlTypeID.SelectedValue;
			basictype.Text=_QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
			AutoPaperScore(basictype.Text,Person_Id.Text,ExamID.Text);//自动阅客观题
			DataListBind();
			// isstu is visible only in the query-string view, so only that view recomputes the
			// objective totals.
			if(isstu.Visible==true)
			{
				aggregateSelScore();
				aggregateSelMoreScore();
			}

		}
		private void UpdateListBybasictype(string basictype)
		{
			// Only the two lists with text boxes have anything to save; the other types are left
			// alone.
			if(basictype=="3")
			{
				UpdateFillAVacancy();
			}
			if(basictype=="4")
			{
				UpdateDiscuss();
			}
		}

		private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
		{
			// pagerBind reads CurrentPageIndex, so it is set before rebinding.
			pager.CurrentPageIndex=e.NewPageIndex;
			BindGrid();
		}

		private void ButOut_Click(object sender, System.EventArgs e)
		{
			// Registers a startup script that closes the browser window once the postback's page
			// renders.
			Page.RegisterStartupScript("","<script>window.close();</script>");
		}

	
		
	}
}
