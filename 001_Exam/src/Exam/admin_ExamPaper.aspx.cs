/*
 * Lists the questions of one subject and one question type in a paged repeater, and routes the
 * user to the right edit page for each question type. Two dropdowns choose the filter, and each
 * ends with a placeholder item that redirects to the subject or type admin page. Every path that
 * changes the filter or page reruns the same BindCtrl call with the current SelectedValue of both
 * dropdowns. GetUrl and ButAdd_Click turn a type's basic type into one of four edit pages, which
 * read Subject_Id, typeid and typename from the query string.
 */
namespace Exam
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	//引入分页组件命名空间
	using WelroVex;
	using Exam.Modules.DAL;
	/// <summary>
	/// admin_ExamPaper 的摘要说明。
	/// </summary>
	public class admin_ExamPaper : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rpt;
		protected WelroVex.AspNetPager pager;

		public Config conn = new Config();		
		protected DropDownList Subject_Id;
		protected System.Web.UI.WebControls.DropDownList DropQuestion;
		protected System.Web.UI.WebControls.Button ButAdd;

		/// <summary>
		/// Source of the question-type list and of the basic type used by ButAdd_Click.
		/// </summary>
		AdminExamDAL exDal = new AdminExamDAL();

		/// <summary>
		/// Strips HTML for list previews and maps a type id to its basic type for GetUrl.
		/// </summary>
		Modules.DAL.QuestionDAL qtDal = new Exam.Modules.DAL.QuestionDAL();

		public void Page_Load(object src,EventArgs e)
		{
		// Dropdowns and the first binding are built only once; later requests keep them through
		// view state.
		if (!this.Page.IsPostBack) 
		{
			Init_Data();					
		}
		// Rebinds on every request when the page came in with a subject and neither dropdown sits
		// on its placeholder item.
		if (Request["Subject_Id"] != null && Request["Subject_Id"] != "点击这里添加科目选项.." && DropQuestion.SelectedItem != null && DropQuestion.SelectedItem.Text != "添加题型..")
		{
			// Both query arguments carry the same subject and type filter, and they must be
			// changed together.
			conn.BindCtrl("Question where Subject_id='" + Subject_Id.SelectedItem.Value +"' and Question.type_id='"+DropQuestion.SelectedValue+"'","Select Question.*,type.name from Question,type where Subject_id=" + Subject_Id.SelectedItem.Value +" and Question.type_id='"+DropQuestion.SelectedValue+"' and Question.type_id=type.type_id order by Question_id desc",rpt,pager);
		}
		
		}

		private void Init_Prop()
		{
		}

		private void Init_Data()
		{
			try
			{
				// Types are bound first, because the TypeId selection and the question query below
				// both read DropQuestion.
				BindType();
				if (Request["Subject_Id"] == null)
				{
				conn.BindCtrl("Subject_Id","Name","Select Subject_Id,name from Subject order by Subject_Id desc",Subject_Id);
				int no = Subject_Id.Items.Count;
				// Inserting at index Count puts the placeholder last, where
				// Subject_Id_SelectedIndexChanged looks for its text.
				Subject_Id.Items.Insert(no,"点击这里添加科目选项..");
				}
				else
				{
					conn.SelCtrl(Request["Subject_Id"].ToString(), "Subject_Id", "Name", "Select Subject_Id,name from Subject order by Subject_Id desc", Subject_Id);
					// If the subject id is not in the list, setting SelectedValue throws, and the
					// catch shows the load-failure alert.
					Subject_Id.SelectedValue = Request["Subject_Id"]; 
				}
                if (Request["TypeId"] != null)
                    DropQuestion.SelectedValue = Request["TypeId"];
				conn.BindCtrl("Question where Subject_id='" + Subject_Id.SelectedItem.Value +"' and Question.type_id='"+DropQuestion.SelectedValue+"'","Select Question.*,type.name from Question,type where Subject_id=" + Subject_Id.SelectedItem.Value +" and Question.type_id='"+DropQuestion.SelectedValue+"' and Question.type_id=type.type_id order by Question_id desc",rpt,pager);

                // Any non-empty ErrorInfo value shows an alert that the question is already in use
                // and cannot be deleted.
                if (Request["ErrorInfo"] != null && Request["ErrorInfo"] != "")
                    Response.Write("<script>alert('该试题已经被使用了,不能删除!!');</script>");
			}
			catch (Exception)
			{
				Response.Write("<script>alert('数据加载失败!');</script>");
			}
		}
		

        public string StripHTMLPage(string QuestionContent)
        {
            string tempStr = qtDal.StripHTML(QuestionContent);
            // Keeps list previews short: plain text of 55 characters becomes its first 40 plus
            // "...", giving 43 characters, while text of exactly 40 characters is left as is.
            if (tempStr.Length > 40)            
               tempStr = tempStr.Substring(0, 40) + "...";
            return tempStr;
         }


        //绑定题型列表

        private void BindType()
        {
            try
            {
                DropQuestion.DataSource = exDal.GetQuestionType();
                DropQuestion.DataTextField = "type_name";
                DropQuestion.DataValueField = "type_id";
                DropQuestion.DataBind();

                int no = DropQuestion.Items.Count;
                // If loading types fails, the exception is swallowed, and the list stays unbound
                // with no placeholder.
                DropQuestion.Items.Insert(no, "添加题型..");
            }
            catch (Exception)
            {

            }
        }


        //绑定题目类别及题目 编辑URL

        public string GetUrl(string str_Type, string Paras)
        {
            string url = "";

            // 基本类别1.单选，2.多选，3.填空，4.解答题

            string str_BasicType = qtDal.GetBasictypeByTypeId(str_Type);
			// A basic type outside "1" to "4" leaves url empty. For example, basic type "3" with
			// Paras "id=12" gives admin_ExamPaper_FillAVacancy_Edit.aspx?id=12.
			switch (str_BasicType)
            {
                case "1":
                    url = "admin_ExamPaper_Single_Select_Edit.aspx?" + Paras;
                    break;
                case "2":
                    url = "admin_ExamPaper_Select_Edit.aspx?" + Paras;
                    break;
                case "3":
                    url = "admin_ExamPaper_FillAVacancy_Edit.aspx?" + Paras;
                    break;
                case "4":
                    url = "admin_ExamPaper_Content_Edit.aspx?" + Paras;
                    break;
            }
            return url;
        }


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Wires the dropdown, button and pager handlers before the Init base call, so later
			// events reach them.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Subject_Id.SelectedIndexChanged += new System.EventHandler(this.Subject_Id_SelectedIndexChanged);
			this.DropQuestion.SelectedIndexChanged += new System.EventHandler(this.DropQuestion_SelectedIndexChanged);
			this.ButAdd.Click += new System.EventHandler(this.ButAdd_Click);
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged_1);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btn_Add_Click(object sender, System.EventArgs e)
		{
			// Needs Title in the query string; if it is absent, ToString throws.
			Response.Redirect("admin_ExamPaper_Add.aspx?Title=" + Request["Title"].ToString()+ "&Subject_Id=" + Subject_Id.SelectedItem.Value);
		}

		private void message_item_id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			conn.BindCtrl("Question where Subject_id='" + Subject_Id.SelectedItem.Value +"' and Question.type_id='"+DropQuestion.SelectedValue+"'","Select Question.*,type.name from Question,type where Subject_id=" + Subject_Id.SelectedItem.Value +" and Question.type_id='"+DropQuestion.SelectedValue+"' and Question.type_id=type.type_id order by Question_id desc",rpt,pager);

		}

		private void Subject_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Choosing the placeholder sends the user to add a subject. Redirect ends the
			// response, so the rebind below does not run in that case.
			if (Subject_Id.SelectedItem.Text == "点击这里添加科目选项..")
			{
				Response.Redirect("admin_Subject.aspx?ButType=1");
			}
			conn.BindCtrl("Question where Subject_id='" + Subject_Id.SelectedItem.Value +"' and Question.type_id='"+DropQuestion.SelectedValue+"'","Select Question.*,type.name from Question,type where Subject_id=" + Subject_Id.SelectedItem.Value +" and Question.type_id='"+DropQuestion.SelectedValue+"' and Question.type_id=type.type_id order by Question_id desc",rpt,pager);
		}

		private void btn_Discuss_Add_Click(object sender, System.EventArgs e)
		{
			// These redirects pass only Subject_Id, so the edit page receives no typeid or
			// typename.
			Response.Redirect("admin_ExamPaper_Content_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value);
		}

		private void btn_Sel_Add_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_ExamPaper_Single_Select_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value);
		}

		private void btn_Sel_More_Add_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_ExamPaper_Select_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_ExamPaper_FillAVacancy_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value);
		}

		private void pager_PageChanged_1(object src, WelroVex.PageChangedEventArgs e)
		{
			// The new index must be set before rebinding so that BindCtrl returns the requested
			// page.
			pager.CurrentPageIndex = e.NewPageIndex;
			conn.BindCtrl("Question where Subject_id='" + Subject_Id.SelectedItem.Value +"' and Question.type_id='"+DropQuestion.SelectedValue+"'","Select Question.*,type.name from Question,type where Subject_id=" + Subject_Id.SelectedItem.Value +" and Question.type_id='"+DropQuestion.SelectedValue+"' and Question.type_id=type.type_id order by Question_id desc",rpt,pager);

		}

		private void DropQuestion_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The placeholder item opens the question-type admin page instead of filtering.
			if (DropQuestion.SelectedItem.Text == "添加题型..")
			{
				Response.Redirect("admin_QuestionType.aspx?ButType=1");
			}
			conn.BindCtrl("Question where Subject_id='" + Subject_Id.SelectedItem.Value +"' and Question.type_id='"+DropQuestion.SelectedValue+"'","Select Question.*,type.name from Question,type where Subject_id=" + Subject_Id.SelectedItem.Value +" and Question.type_id='"+DropQuestion.SelectedValue+"' and Question.type_id=type.type_id order by Question_id desc",rpt,pager);
		}


        private void ButAdd_Click(object sender, System.EventArgs e)
        {
            string QtBasicType = exDal.GetQtBasictype(DropQuestion.SelectedValue);
            string TypeId = DropQuestion.SelectedValue;
            string TypeName = DropQuestion.SelectedItem.Text;
      
            // Unlike GetUrl, any basic type other than "1" to "3", including unknown ones, opens
            // the Content edit page. The edit pages store typeid as Type_Id on insert and show
            // typename in their label.
            switch (QtBasicType)
            {
                case "1":
                   Response.Redirect("admin_ExamPaper_Single_Select_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value +"&typeid="+TypeId+"&typename="+TypeName);
                    break;
                case "2":
                    Response.Redirect("admin_ExamPaper_Select_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value + "&typeid=" + TypeId + "&typename=" + TypeName);
                    break;
                case "3":
                  Response.Redirect("admin_ExamPaper_FillAVacancy_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value +"&typeid="+TypeId+"&typename="+TypeName);
                   break;
                default:
                    Response.Redirect("admin_ExamPaper_Content_Edit.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value + "&typeid=" + TypeId + "&typename=" + TypeName);
                    break;

            }

        }

        private void rpt_PreRender(object sender, EventArgs e)
        {
        }
	}
}
