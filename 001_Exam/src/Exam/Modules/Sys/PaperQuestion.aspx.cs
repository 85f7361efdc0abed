/*
 * Drives the manual or automatic assembly of one exam paper: for manual assembly it lists
 * questions of one question type that can still be added, and the questions of that type already
 * in the paper. The paper's current questions are kept in Session["PQList"]. Every bind of the
 * available grid removes those questions from the subject's question pool, so adding or deleting a
 * question updates that session list and the database together. Both grids pass through
 * StripHTMLList, which flattens question markup to plain text, and then pagerBind, which cuts the
 * current page out of the full list using the WelroVex pager's index and size. The count and score
 * labels are read from the data layer and also adjusted in place on add and delete. The save and
 * preview buttons renumber the paper's questions before redirecting.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Exam.Modules.DAL;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// Event handlers, including Page_Load, are attached in InitializeComponent, which OnInit
	/// calls.
	/// </summary>
	public class PaperQuestion : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Panel PlAutoPaper;
        protected System.Web.UI.WebControls.Button Button3;
        protected System.Web.UI.WebControls.Panel PlManualPaper;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label paperId;
        protected System.Web.UI.WebControls.Panel PlManualSel;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label lblNext;
        protected System.Web.UI.WebControls.Label lblinfo;
        protected System.Web.UI.WebControls.Label lblpageid;
        protected System.Web.UI.WebControls.Label lblPapertype;
        protected System.Web.UI.WebControls.Label lblPapername;
        protected System.Web.UI.WebControls.Label papername;
        protected System.Web.UI.WebControls.DropDownList ddlTypeID;
        protected System.Web.UI.WebControls.Label Label16;
        protected System.Web.UI.WebControls.Label lblScore;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Label lbltypeId;
        protected System.Web.UI.WebControls.Label lblTyepName;
        protected System.Web.UI.WebControls.Label lblQCount;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label lblSumScore;
        protected System.Web.UI.WebControls.Label Label15;
        protected System.Web.UI.WebControls.DataGrid dsShowSel;
        /// <summary>
        /// The pagers hold no data themselves: pagerBind reads their CurrentPageIndex and PageSize
        /// and sets RecordCount, and the PageChanged handlers store the new index and rebind.
        /// </summary>
        protected WelroVex.AspNetPager ShowSelpager;
        protected System.Web.UI.WebControls.Button btnExplorer;
        protected System.Web.UI.WebControls.Button btnsave;
        protected System.Web.UI.WebControls.Label LabQid;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DataGrid dgSel;
        protected WelroVex.AspNetPager Selpager;

        /// <summary>
        /// Passed by ref to GetQuestionInfo in dsSelDataBind.
        /// </summary>
        protected int err = 0;
        PaperDAL pDAL = new PaperDAL();
        PaperQuestionDAL pqDAL=new PaperQuestionDAL();
        QuestionTypeDAL qtDAL=new QuestionTypeDAL();
        /// <summary>
        /// These lists are static, so they belong to the class and are shared by every request and
        /// user of this page in the application, not kept per session. ShowList is replaced on each
        /// dsShowSelDataBind and set to null by UpdatedsSelBind.
        /// </summary>
        static ArrayList OnleList = new ArrayList();
        static ArrayList ShowList = new ArrayList();
		/// <summary>
		/// The paper id and name are refreshed from the query string on every request, postbacks
		/// included. The panel setup below runs only on the first request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if (Request.QueryString["id"] != null)
            {
                // The id is HTML-encoded before it is stored, and that encoded text is what every
                // later data call and redirect URL uses.
                paperId.Text = HttpUtility.HtmlEncode(Request.QueryString["id"].Trim());
                papername.Text = HttpUtility.HtmlEncode(pDAL.GetPaperNameByID(paperId.Text));
            }
            if (!IsPostBack)
            {
                // "0" selects automatic assembly and any other value selects the manual panels.
                // The parameter is trimmed without a null check, so it must be present.
                if (Request.QueryString["name"].Trim() =="0")
                {
                    PlAutoPaper.Visible = true;
                    PlManualPaper.Visible = false;
                    Label1.Text = "自动组卷";
                    // The preview and save buttons are hidden in automatic mode, so the
                    // renumbering they perform runs only from manual mode.
                    btnExplorer.Visible=false;
                    btnsave.Visible=false ;
                    lblPapertype.Visible = true;
                    Label1.Visible = true;
                }
                else
                {
                    PlAutoPaper.Visible = false;
                    PlManualPaper.Visible = true;
                    PlManualSel.Visible = true;
                    // Count holds "1" and is passed as the type id to both binders, so the first
                    // render lists type 1 before the dropdown is bound. The "0" passed to
                    // dsSelDataBind is its count argument.
                    string Count = "1";
                    // The session list must be filled before dsSelDataBind, because
                    // ErgodArrayListByList reads it to exclude questions already in the paper. If
                    // it is null, that bind fails inside its try and the grid is left empty.
                    Session["PQList"]=pqDAL.GetPaperQuestionInfoByPaperId(pqDAL.InputText(paperId.Text));
                    dsSelDataBind(Count, "0");
                    dsShowSelDataBind(Count);
                    Label1.Text = "手动组卷";
                    ddlTypeIDBind();                    
                    // After DataBind the dropdown's first entry is selected, and its id and name
                    // become the current type for the labels and later postbacks.
                    lbltypeId.Text = ddlTypeID.SelectedValue;
                    lblTyepName.Text = ddlTypeID.SelectedItem.Text;
                    QuestionorscoreBind(lbltypeId.Text); //加载题目以及分数
                }
                // A pageid from the query string is kept in lblpageid so btnsave_Click can pass it
                // back to admin_Paper.aspx, and the step-guide labels are hidden. Without one, the
                // "step two: add questions" guide is shown.
                if (Request.QueryString["pageid"] != null)
                {
                    lblpageid.Text = HttpUtility.HtmlEncode(Request.QueryString["pageid"].Trim());
                    lblNext.Visible = false;
                    lblinfo.Visible = false;
                    lblPapertype.Visible = false;
                    Label1.Visible = false;
                    Label3.Visible = false;
                }
                else
                {
                    lblNext.Text = "第二步";
                    lblinfo.Text = "添加试题";
                    lblNext.Visible = true;
                    lblinfo.Visible = true;
                    lblPapertype.Visible = true;
                    Label1.Visible = true;
                    Label3.Visible = true;
                }
            }
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The handlers are attached before base.OnInit, so Page_Load is in place before the
			// Load event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.ddlTypeID.SelectedIndexChanged += new System.EventHandler(this.ddlTypeID_SelectedIndexChanged);
            this.dsShowSel.PreRender += new System.EventHandler(this.dsShowSel_PreRender);
            this.dsShowSel.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dsShowSel_DeleteCommand);
            this.ShowSelpager.PageChanged+=new WelroVex.PageChangedEventHandler(this.ShowSelpager_PageChanged);
            this.btnExplorer.Click += new System.EventHandler(this.btnExplorer_Click);
            this.btnsave.Click += new System.EventHandler(this.btnsave_Click);
            this.dgSel.PreRender += new System.EventHandler(this.dgSel_PreRender);
            this.dgSel.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgSel_EditCommand);
            this.Selpager.PageChanged+=new WelroVex.PageChangedEventHandler(this.Selpager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void btnSel_Click(object sender, System.EventArgs e)
        {
            
        }
        /// <summary>
        /// 加载显示一套试卷的分数和题目数
        /// </summary>
        private void QuestionorscoreBind(string typeid)
        {
            // The catch is empty, so a failed call leaves that label and any later ones with their
            // previous text.
            try
            {
                // lblScore is read for the paper without a type filter. The count and sum below
                // are restricted to typeid.
                lblScore.Text =  pqDAL.GetScorebyPaperIDAndQuestionID(paperId.Text, "");
                lblQCount.Text = pqDAL.GetPQCountbyTyepId(typeid, paperId.Text);
                lblSumScore.Text = pqDAL.GetPQScoreCountbyTyepId(typeid, paperId.Text);
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// The arguments are (type id, count). The method builds the paper's subject pool for that
        /// type, removes questions already in the paper, strips markup, takes one page and binds
        /// dgSel.
        /// </summary>
        private void dsSelDataBind(string tyepid, string Count)
        {
            try
            {
                // Nothing is bound when no paper id is known.
                if (paperId.Text.Trim().Length > 0)
                {
                    string paperid = paperId.Text;
                    // An empty paper result throws on [0], and non-numeric ids throw in
                    // Convert.ToInt32. Both are caught below, and dgSel keeps whatever it last
                    // showed.
                    PaperInfo paper = (PaperInfo)pDAL.GetPaperInfoByID(paperid)[0];
                    int subid = Convert.ToInt32(paper.Subject_Id);
                    int questiontype = Convert.ToInt32(tyepid);
                    int Questioncount = Convert.ToInt32(Count);
                    ArrayList List = pqDAL.GetQuestionInfo(subid, questiontype, Questioncount, ref err);
                    // Example: a pool with ids 3, 5 and 7 and a session list holding 5 and 9
                    // leaves 3 and 7; 9 matches nothing.
                    List = ErgodArrayListByList(List);

                    ArrayList pagerList=pagerBind(StripHTMLList(List),Selpager);
                    dgSel.DataSource = pagerList;
                    dgSel.DataBind();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Removes only the first element whose id equals the trimmed Qid, from the list passed in,
        /// and returns that same list. If nothing matches, the list is unchanged.
        /// </summary>
        private ArrayList ErgodArrayListByid(ArrayList QList, string Qid)
        {
            for (int i = 0; i < QList.Count; i++)
            {
                QuestionInfo questioin = (QuestionInfo)QList[i];
                if (questioin.Question_Id.ToString() == Qid.Trim())
                {
                    QList.RemoveAt(i);
                    break;
                }
            }
            return QList;
        }
        /// <summary>
        /// 先把当前试卷中的已有的试题绑定，然后根据试卷加载可选的试题，但排除已经有过的试题。
        /// </summary>
        /// <param name="QList"></param>
        /// <returns></returns>
        private ArrayList ErgodArrayListByList(ArrayList QList)
        {
            ArrayList OList = new ArrayList();
            // OList is reassigned to QList, so the new ArrayList is discarded and the removals act
            // on the caller's list itself.
            OList = QList;
            // A null session entry throws at NList.Count. The callers' catch blocks absorb it.
            ArrayList NList = (ArrayList)Session["PQList"];
            for (int i = 0; i < NList.Count; i++)
            {
                QuestionInfo questioin = (QuestionInfo)NList[i];
                OList = ErgodArrayListByid(OList, questioin.Question_Id.ToString());
            }
            return OList;
        }
        /// <summary>
        /// 分页信息的绑定
        /// </summary>
        /// <param name="List">DataList集合</param>
        /// <param name="pager">要绑定分页的pager控件</param>
        /// <returns></returns>
        private ArrayList pagerBind(ArrayList List,WelroVex.AspNetPager pager)
        {
            // RecordCount is set from the full list before slicing, so the pager can show totals.
            pager.RecordCount = List.Count;
            // The page index is 1-based. Example: PageSize 10 on page 3 gives a start of 20. A
            // page index of 0 or less clamps the start to 0.
            int pageindex = pager.PageSize * (pager.CurrentPageIndex - 1);
            if (pageindex < 0)
            {
                pageindex = 0;
            }
            ArrayList pagerList = new ArrayList();
            if (List.Count > pageindex)
            {
                // Example: with 25 items on page 3, queryCount is 5 and items 20 to 24 are copied.
                // On page 1 the loop stops after PageSize items.
                int queryCount = List.Count - pageindex;
                int Count = pageindex;
                for (int j = 0; j < queryCount; j++)
                {
                    if (j >= pager.PageSize)
                    {
                        break;
                    }
                    pagerList.Add(List[Count]);
                    Count = Count + 1;
                }
            
                pager.CustomInfoText = "记录总数：<font color=\"blue\"><b>" + pager.RecordCount.ToString() + "</b></font>";
                pager.CustomInfoText += " 总页数：<font color=\"blue\"><b>" + pager.PageCount.ToString() + "</b></font>";
                pager.CustomInfoText += " 当前页：<font color=\"red\"><b>" + pager.CurrentPageIndex.ToString() + "</b></font>";
                return pagerList;
            }
            else
            {
                // When the start is past the end, the whole list is returned unsliced and the info
                // text keeps its earlier value. This happens for an empty list, or for page 3 of a
                // list that has shrunk to 18 items.
                return List;
            }
        }
        /// <summary>
        /// 去除试题内容中的html
        /// </summary>
        /// <param name="List">试题集合</param>
        /// <returns></returns>
        private ArrayList StripHTMLList(ArrayList List)
        {
            // Each element's Content is overwritten with its stripped text, and the order is kept.
            ArrayList NewList = new ArrayList();
            for (int i = 0; i < List.Count; i++)
            {
                QuestionInfo question = (QuestionInfo)List[i];
                question.Content = StripHTML(question.Content);
                NewList.Add(question);
            }
            return NewList;
        }
        //去除html
        private string StripHTML(string source)
        {
            //去除回车弄回车符
            try
            {
                string result;
                // Line breaks become spaces and tabs are dropped first, so every \r or \t in the
                // result comes from the tag rules below. With no newlines left, "." in the block
                // patterns can span the whole text.
                result = source.Replace("\r", " ");
                result = result.Replace("\n", " ");
                result = result.Replace("\t", string.Empty);

                //去除所有重复空格
                result = System.Text.RegularExpressions.Regex.Replace(result, @"( )+", " ");

                // 去掉 head
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*head([^>])*>", "<head>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Opening and closing head tags are normalized so the block pattern can match.
                // That pattern is greedy, so it removes everything from the first <head> to the
                // last </head>.
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(<( )*(/)( )*head( )*>)", "</head>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(<head>).*(</head>)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                //将所有可清除以及有干扰字词做清除
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*script([^>])*>", "<script>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(<( )*(/)( )*script( )*>)", "</script>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // The same normalize-then-remove sequence is applied to script blocks, and below
                // to style blocks.
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(<script>).*(</script>)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                //去除样式
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*style([^>])*>", "<style>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(<( )*(/)( )*style( )*>)", "</style>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(<style>).*(</style>)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Each opening td becomes a tab, so table cells read as tab-separated text.
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*td([^>])*>", "\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                //换行
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*br( )*>", "\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*li( )*>", "\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*div([^>])*>", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*tr([^>])*>", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<( )*p([^>])*>", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                //去除HTML
                result = System.Text.RegularExpressions.Regex.Replace(result, @"<[^>]*>", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);


                #region 替代特殊字元

                result = System.Text.RegularExpressions.Regex.Replace(result, @"&nbsp;", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&bull;", " * ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&lsaquo;", "<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&rsaquo;", ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&trade;", "(tm)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&frasl;", "/", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&lt;", "<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&gt;", ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&copy;", "(c)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&reg;", "(r)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Any other entity of 2 to 6 characters is removed outright; for example "&amp;"
                // and "&#169;" disappear.
                result = System.Text.RegularExpressions.Regex.Replace(result, @"&(.{2,6});", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                #endregion


                result = result.Replace("\n", "\r");

                //最後除掉多餘\t與空格
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)( )+(\r)", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\t)( )+(\t)", "\t\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\t)( )+(\r)", "\t\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)( )+(\t)", "\r\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)(\t)+(\r)", "\r\r", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                result = System.Text.RegularExpressions.Regex.Replace(result, @"(\r)(\t)+", "\r\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Each pass replaces non-overlapping runs of the current pattern with two breaks
                // or four tabs, and the pattern then grows by one character. The loop bound is
                // result.Length, read again on each pass. Example: "a\r\r\rb" becomes "a\r\rb" in
                // the first pass.
                string breakquery = "\r\r\r";
                string tabquery = "\t\t\t\t\t";
                for (int i = 0; i < result.Length; i++)
                {
                    result = result.Replace(breakquery, "\r\r");
                    result = result.Replace(tabquery, "\t\t\t\t");
                    breakquery = breakquery + "\r";
                    tabquery = tabquery + "\t";
                }
                return result;
            }
            catch
            {
                // Any exception, for example a null source failing at the first Replace, yields an
                // empty string so the row shows no content instead of failing the bind.
                return "";
            }

        }
        /// <summary>
        /// Binds dgSel to the shared OnleList after removing the question whose id
        /// dgSel_EditCommand last stored in LabQid.
        /// </summary>
        private void QuestionBind()
        {
            dgSel.DataSource = DeldsSelQuestion(LabQid.Text);
            dgSel.DataBind();
        }
        /// <summary>
        /// 删除当前题目
        /// </summary>
        /// <param name="Qid"></param>
        /// <returns></returns>
        public ArrayList DeldsSelQuestion(string Qid)
        {
            // An empty Qid returns the list untouched. Otherwise entries whose id equals Qid,
            // compared without trimming, are removed. The return value is the static list itself,
            // not a copy.
            if (Qid != "")
            {
                for (int i = 0; i < OnleList.Count; i++)
                {
                    QuestionInfo questioin = (QuestionInfo)OnleList[i];
                    if(Qid == questioin.Question_Id.ToString())
                    {
                        OnleList.RemoveAt(i);
                    }
                }
            }
            return OnleList;
        }
        private void UpdatedsSelBind()
        {
            try
            {
                // Every question currently in ShowList is removed from OnleList before dgSel is
                // bound to what remains.
                for (int i = 0; i < ShowList.Count; i++)
                {
                    string Qid = ((QuestionInfo)ShowList[i]).Question_Id.ToString();
                    OnleList = DeldsSelQuestion(Qid);
                }
                dgSel.DataSource = OnleList;
                dgSel.DataBind();
                // ShowList stays null until the next dsShowSelDataBind. A call in between throws
                // at ShowList.Count inside the try and leaves dgSel unbound.
                ShowList = null;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 添加一道试题
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void dgSel_EditCommand(object source, DataGridCommandEventArgs e)
        {
            try
            {
                int QIndexKey = 0;
                ArrayList paperquestionlist = new ArrayList();
                QuestionInfo question = new QuestionInfo();
                // The row's data key is the question id. A key that does not parse ends in the
                // empty catch with nothing saved.
                question.Question_Id = Convert.ToInt32(dgSel.DataKeys[e.Item.ItemIndex].ToString());
                LabQid.Text = dgSel.DataKeys[e.Item.ItemIndex].ToString();
                //更改试题分数
                question.Paper_id = paperId.Text.Trim();
                // The score comes from the txtScore box in the row's third cell, or from the text
                // of the second cell when the box is blank. Example: a blank box and a cell
                // showing "5" give "5".
                TextBox txtscore = (TextBox)e.Item.Cells[2].FindControl("txtScore");
                if (txtscore.Text.Trim().Length > 0)
                {
                    question.Question_score = txtscore.Text.Trim();
                }
                else
                {
                    question.Question_score =e.Item.Cells[1].Text.Trim();
                }
                int scoreValue;
                // This check runs before any insert or session change. A value such as "2.5"
                // writes an alert script and returns with nothing saved or rebound.
                if (!int.TryParse(question.Question_score, out scoreValue))
                {
                    Response.Write("<script>alert('分数必须为整数');</script>");
                    return;
                }
                // QIndexKey is 0, so every added question gets number "0". btnExplorer_Click and
                // btnsave_Click call UpdateALLPaperQuestionNobyTypeid for the paper before leaving
                // the page.
                question.Question_No = QIndexKey.ToString();
                // Without a session list an empty one is used, so the duplicate check compares
                // against nothing.
                if (Session["PQList"] != null)
                {
                    paperquestionlist = (ArrayList)Session["PQList"];
                }
                // The insert branch runs only when isPaperQuestion returns true for this id
                // against the session list; false writes the "question already in the paper"
                // alert.
                if (pqDAL.isPaperQuestion(paperquestionlist, question.Question_Id.ToString()))
                {
                    // The value returned by the insert becomes the PaperQuestion_id of the entry
                    // kept in session.
                    question.PaperQuestion_id=pqDAL.insertPaperQuestionInfo(question).ToString();
                    paperquestionlist.Add(question); //加入到session 中
                    // The labels are updated from the score just used, not by reloading totals. The
                    // score was checked as a whole number before the database insert.
                    addscore(question.Question_score);
                    Session["PQList"] = paperquestionlist;
                }
                else
                {
                    Response.Write("<script>alert('题目在试卷中存在，请重新选择');</script>");
                }

                // After either branch, the selected grid, the labels and the available grid are
                // rebuilt for the current type, in that order. The available grid comes last so it
                // excludes the question just added.
                Session["PQList"] = paperquestionlist;
                dsShowSelDataBind(lbltypeId.Text.Trim()); //试卷题目加载
                dsShowSel.Visible = true;
                // The three labels are read again from the data layer, replacing the values
                // addscore just set. Only a label whose read fails keeps the addscore value.
                QuestionorscoreBind(lbltypeId.Text.Trim());
                dsSelDataBind(lbltypeId.Text.Trim(), "0");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 添加时 增加分数与题目数
        /// </summary>
        /// <param name="score"></param>
        private void addscore(string score)
        {
            // Example: count "4", sum "20" and score "5" give "5" and "25", and lblScore also
            // rises by 5. Label text that is not an integer throws to the caller's catch.
            lblQCount.Text = Convert.ToString(Convert.ToInt32(lblQCount.Text) + 1);
            lblSumScore.Text = Convert.ToString(Convert.ToInt32(lblSumScore.Text) + Convert.ToInt32(score));
            lblScore.Text = Convert.ToString(Convert.ToInt32(lblScore.Text) + Convert.ToInt32(score));
        }
        /// <summary>
        /// 已选试题数据加载
        /// </summary>
        private void dsShowSelDataBind(string tyepid)
        {
            try
            {
                if (paperId.Text.Trim().Length > 0)
                {
                    string paperid = paperId.Text;
                    // These are the paper's questions of the given type. ShowList refers to this
                    // same fetched list object, taken before StripHTMLList runs.
                    ArrayList List=pqDAL.GetPaperQuestionInfobyIDOrPaperid(paperid,tyepid);
                    ShowList = List;
                    ArrayList pagerList = pagerBind(StripHTMLList(List), ShowSelpager);
                    dsShowSel.DataSource = pagerList;
                    dsShowSel.DataBind();
                }
            }
            catch (Exception)
            {
            }

        }
        private void btnExplorer_Click(object sender, System.EventArgs e)
        {
            try
            {
                string str="";
                // The paper's question numbers are rewritten before leaving, replacing the "0"
                // given to each added question.
                pqDAL.UpdateALLPaperQuestionNobyTypeid(pqDAL.InputText(paperId.Text));
                // Manual mode is recognized by the Label1 text set in Page_Load, giving name=1;
                // otherwise name is empty.
                if (Label1.Text=="手动组卷")
                {
                    str="1";
                }
                string url = "PaperQuestionEdit.aspx?id=" + paperId.Text + "&pageid=" + lblpageid.Text + "&name=" + str;
                // With endResponse left at true, Response.Redirect raises ThreadAbortException.
                // The empty catch cannot swallow it, because the runtime raises it again at the
                // end of the catch block, so the redirect still completes.
                Response.Redirect(url);
            }
            catch (Exception)
            {

            }
        }
        private void btnsave_Click(object sender, System.EventArgs e)
        {
            try
            {
                pqDAL.UpdateALLPaperQuestionNobyTypeid(pqDAL.InputText(paperId.Text));
                PaperInfo paper = (PaperInfo)pDAL.GetPaperInfoByID(paperId.Text.Trim())[0];
                // The return page is filtered by the paper's subject, and pageid is appended only
                // when one was given.
                string url = "?Subject_Id=" + paper.Subject_Id;
                if (lblpageid.Text.Trim().Length > 0)
                {
                    url = url + "&pageid=" + lblpageid.Text;
                }
                Response.Redirect("admin_Paper.aspx" + url);
            }
            catch (Exception)
            {

            }
        }
        private void dgSel_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
        }
        private void dsShowSel_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
        }
        private void dgSel_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
        }
        /// <summary>
        /// 试卷试题的删除
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void dsShowSel_DeleteCommand(object source, DataGridCommandEventArgs e)
        {
            try
            {
                QuestionInfo question = new QuestionInfo();
                ArrayList paperquestionlist = new ArrayList();
                paperquestionlist = (ArrayList)Session["PQList"];
                // The grid's data key identifies the paper-question record to delete from the
                // database. Cell 0 holds the question id used to drop it from the session list,
                // and cell 3 holds its score.
                string id = dsShowSel.DataKeys[e.Item.ItemIndex].ToString();
                question.Question_Id = Convert.ToInt32(e.Item.Cells[0].Text.Trim());
                string score = e.Item.Cells[3].Text.Trim();
                ArrayList NewList = new ArrayList();
                // The session list is updated before the database delete, so if the delete throws,
                // the session already lacks the question.
                NewList = pqDAL.DelArrayList(paperquestionlist, question.Question_Id.ToString());
                Session["PQList"] = NewList;
                pqDAL.DeletePaperQuestionInfo(id);
                // Grids and labels are refreshed only when a type is current. The available grid
                // is rebound after the session update, so the deleted question reappears among the
                // choices. Example: count 5, sum 25 and score 5 become 4 and 20.
                if (lbltypeId.Text != "")
                {
                    dsShowSelDataBind(lbltypeId.Text);
                    dsSelDataBind(lbltypeId.Text, "0");
                    lblQCount.Text = Convert.ToString(Convert.ToInt32(lblQCount.Text) - 1);
                    lblSumScore.Text = Convert.ToString(Convert.ToInt32(lblSumScore.Text) - Convert.ToInt32(score));
                    lblScore.Text = Convert.ToString(Convert.ToInt32(lblScore.Text) - Convert.ToInt32(score));
                }
            }
            catch (Exception)
            {
            }
        }
        //设置已选试题样色
        private void dsShowSel_PreRender(object sender, EventArgs e)
        {
            // Rows alternate between Row0, starting with the first row, and Row1. Hovering sets
            // SelRow, and mouse-out restores the row's own class.
            int qid = 1;
            for (int i = 0; i < dsShowSel.Items.Count; i++)
            {
                if (qid % 2 == 1)
                {
                    dsShowSel.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    dsShowSel.Items[i].CssClass = "Row0";
                    dsShowSel.Items[i].Attributes.Add("onmouseout", "this.className='Row0'");
                }
                else
                {
                    dsShowSel.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    dsShowSel.Items[i].CssClass = "Row1";
                    dsShowSel.Items[i].Attributes.Add("onmouseout", "this.className='Row1'");
                }
                qid = qid + 1;
            }
        }

        private void dsShowSel_ItemCreated(object sender, DataGridItemEventArgs e)
        {
        }
        /// <summary>
        /// 设置样色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgSel_PreRender(object sender, EventArgs e)
        {
            // Same striping and hover classes as the selected-questions grid.
            int qid = 1;
            for (int i = 0; i < dgSel.Items.Count; i++)
            {
                if (qid % 2 == 1)
                {
                    dgSel.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    dgSel.Items[i].CssClass = "Row0";
                    dgSel.Items[i].Attributes.Add("onmouseout", "this.className='Row0'");
                }
                else
                {
                    dgSel.Items[i].Attributes.Add("onmouseover", "this.className='SelRow'");
                    dgSel.Items[i].CssClass = "Row1";
                    dgSel.Items[i].Attributes.Add("onmouseout", "this.className='Row1'");
                }
                qid = qid + 1;
            }
        }
        private void dgSel_ItemCreated(object sender, DataGridItemEventArgs e)
        {
        }
        /// <summary>
        /// 当前试题,加载试题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ddlTypeID_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The counts, the available grid and the selected grid are reloaded for the new type.
            // Both pagers keep their current index, and when it lies past the new list's end
            // pagerBind returns the whole list.
            PlManualSel.Visible = true;
            string tyepid = ddlTypeID.SelectedValue;
            lbltypeId.Text = ddlTypeID.SelectedItem.Value.Trim();
            QuestionorscoreBind(tyepid);
            dsSelDataBind(tyepid, "0");
            dsShowSelDataBind(tyepid);
        }
        /// <summary>
        /// 加载题目类型
        /// </summary>
        private void ddlTypeIDBind()
        {
            ArrayList qtypeList = qtDAL.GetQuestionType();

            this.ddlTypeID.DataSource = qtypeList;
            // Each item is bound by its type_name and type_id properties for display text and
            // value.
            this.ddlTypeID.DataTextField = "type_name";
            this.ddlTypeID.DataValueField = "type_id";
            ddlTypeID.DataBind();
        }
        //根据试题数绑定分页数量
        private void ShowSelpager_PageChanged(Object src, WelroVex.PageChangedEventArgs e)
        {
            // The new index is stored before rebinding, because pagerBind reads CurrentPageIndex.
            // With no current type, nothing is rebound.
            ShowSelpager.CurrentPageIndex = e.NewPageIndex;
            if (lbltypeId.Text != "")
            {
                dsShowSelDataBind(lbltypeId.Text);
            }
        }
        private void Selpager_PageChanged(Object src, WelroVex.PageChangedEventArgs e)
        {
            Selpager.CurrentPageIndex = e.NewPageIndex;
            if (lbltypeId.Text != "")
            {
                dsSelDataBind(lbltypeId.Text, "0");
            }
        }
	}
}
