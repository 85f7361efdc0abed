/*
 * Runs one student's sitting of an exam paper, showing the questions of one question type at a
 * time and storing each answer in the student's score rows. On the first request Page_Load copies
 * the paper, exam and person ids from the query string, checks the person against the signed-in
 * user, seeds one score row per paper question if none exist, picks a question type and binds it
 * through DataListBind. DataListBind fills one DataList, whose ItemDataBound handlers build each
 * question's controls and restore saved answers. Every postback goes through AutoSubmit, which
 * first saves the answers of the type that was on screen and then rebinds with the type now in
 * TxtTypeid. The id labels, lblTypeid, basictype and isExam hold the state these steps share.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.ApplicationBlocks.Data;
using Exam.Modules.DAL;
namespace Exam.Modules.Sys
{
    /// <summary>
    /// The four panels and DataLists pair by basic type code: Plsel/dltsel for "1",
    /// PlSelMore/dltSelMore for "2", PlFillAVacancy/dltFillAVacancy for "3" and
    /// PlDiscuss/dltDiscuss for "4"; each bind makes exactly one of them visible.
    /// </summary>
    public class Exam : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataList dltSelMore;
        protected System.Web.UI.WebControls.DataList dltFillAVacancy;
        protected System.Web.UI.WebControls.DataList dltDiscuss;
        protected System.Web.UI.WebControls.Panel PlSelMore;
        protected System.Web.UI.WebControls.Panel PlFillAVacancy;
        protected System.Web.UI.WebControls.Panel PlDiscuss;
        protected System.Web.UI.WebControls.Button btnSe;
        protected System.Web.UI.WebControls.Panel Plsel;
        /// <summary>
        /// Set to "0" when this request has just created the score rows and to "1" otherwise; the
        /// ItemDataBound handlers restore stored answers only when it is "1".
        /// </summary>
        protected System.Web.UI.WebControls.Label isExam;
        /// <summary>
        /// Person_Id, ExamID and paperId hold the ids taken from the query string and are the keys
        /// that every score lookup and update below uses.
        /// </summary>
        protected System.Web.UI.WebControls.Label Person_Id;
        protected System.Web.UI.WebControls.Label ExamID;
        protected System.Web.UI.WebControls.Label paperId;
        protected System.Web.UI.WebControls.DataList dltsel;
        protected System.Web.UI.WebControls.Label lblselType;
        protected System.Web.UI.WebControls.Label lblSelMoreType;
        protected System.Web.UI.WebControls.Label lblFillAVacancyType;
        protected System.Web.UI.WebControls.Label lblDiscussType;
        /// <summary>
        /// lblTypeid names the type whose questions are currently bound, while TxtTypeid names the
        /// type to show next; the two can differ on a postback if TxtTypeid's posted value changed.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblTypeid;
        /// <summary>
        /// Holds the basic type code of lblTypeid, "1" to "4", which selects the panel, DataList
        /// and saver to use.
        /// </summary>
        protected System.Web.UI.WebControls.Label basictype;
        protected System.Web.UI.WebControls.Button btnSel;
        protected System.Web.UI.WebControls.TextBox TxtTypeid;

        /// <summary>
        /// Data access helpers are created anew for each request of the page.
        /// </summary>
        PaperQuestionDAL pqDAL = new PaperQuestionDAL();
        PaperDAL pDAL = new PaperDAL();
        StuScoreDAL ssDAL = new StuScoreDAL();
        AdminExamDAL adDAL = new AdminExamDAL();
        QuestionTypeDAL _QuestionTypeDAL = new QuestionTypeDAL();
        /// <summary>
        /// Used here only to map the signed-in user name to a person id.
        /// </summary>
        Config conn = new Config();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Each id is copied only when its parameter is present, so a missing parameter leaves
            // that label's existing text.
            if (Request.QueryString["PaperId"] != null)
            {
                paperId.Text = Request.QueryString["PaperId"].Trim();
            }
            if (Request.QueryString["ExamID"] != null)
            {
                ExamID.Text = Request.QueryString["ExamID"].Trim();
            }
            if (Request.QueryString["Person_Id"] != null)
            {
                Person_Id.Text = Request.QueryString["Person_Id"].Trim();
            }
            //只能打开登录学生自己的答卷
            if (conn.GetPersonId(User.Identity.Name) != Person_Id.Text)
            {
                // Response.Redirect with one argument ends the response, so nothing below runs
                // when the person id does not belong to the signed-in user.
                Response.Redirect("Admin_Logon.aspx");
            }
            if (!IsPostBack)
            {
                // Fetches every question of the paper, passing an empty first argument and the
                // paper id run through InputText; the list is used only for seeding score rows.
                System.Collections.ArrayList PQList = pqDAL.ExplorerPaperQuestionInfoBytypeidAndpaperid("", pqDAL.InputText(paperId.Text));
                #region insert all question to stuscoreinfo
                // Seeding happens once per person and exam: a count of 0 means a first visit, so
                // one row per question in PQList is inserted and there is nothing to restore; any
                // existing rows mean a returning student whose saved answers are shown.
                if (ssDAL.GetstuScoreInfoCount(Person_Id.Text, ExamID.Text) == 0)
                {
                    ssDAL.insertALLStuScoreInfo(PQList, pqDAL.InputText(ExamID.Text), pqDAL.InputText(Person_Id.Text));
                    isExam.Text = "0";
                }
                else
                {
                    isExam.Text = "1";
                }
                #endregion

                // The type_id query parameter takes precedence, otherwise the first entry of
                // GetQuestionType is used; with neither, TxtTypeid keeps its initial text.
                if (Request.QueryString["type_id"] != null)
                {
                    TxtTypeid.Text = Request.QueryString["type_id"].Trim();
                }
                else if (_QuestionTypeDAL.GetQuestionType().Count > 0)
                {
                    TxtTypeid.Text = ((QuestionType)_QuestionTypeDAL.GetQuestionType()[0]).type_id;
                }
                // Copying into lblTypeid records which type is on screen, so the next postback
                // saves answers against this type and not against whatever TxtTypeid holds by
                // then.
                lblTypeid.Text = TxtTypeid.Text.Trim();
                basictype.Text = _QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
                DataListBind();
            }
            else
            {
                // A postback always comes after the score rows exist, so the rebind inside
                // AutoSubmit restores the stored answers.
                isExam.Text = "1";
                AutoSubmit();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load and ItemDataBound handlers are
        /// attached before those events fire.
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
            this.dltsel.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltsel_ItemDataBound);
            this.dltSelMore.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltSelMore_ItemDataBound);
            this.dltFillAVacancy.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltFillAVacancy_ItemDataBound);
            this.dltDiscuss.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dltDiscuss_ItemDataBound);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region DataListBind
        /// <summary>
        /// Loads the paper's questions of type lblTypeid and passes them, with the display name of
        /// TxtTypeid's type, to DataListBindBytype; any exception is caught and dropped, which
        /// leaves the panels as they were.
        /// </summary>
        private void DataListBind()
        {
            try
            {
                System.Collections.ArrayList PQList = new System.Collections.ArrayList();
                PQList = pqDAL.GetPaperQuestionInfobyIDOrPaperid(paperId.Text, lblTypeid.Text);
                DataListBindBytype(basictype, _QuestionTypeDAL.GetTypeNameById(TxtTypeid.Text.Trim()), PQList);
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// For codes "1" to "4", initDataList hides all four panels, then the matching panel is
        /// shown, captioned with typename and bound to PQList, which fires that list's
        /// ItemDataBound once per item. For any other code nothing is hidden or bound. Example:
        /// basictype "2" shows PlSelMore and binds dltSelMore.
        /// </summary>
        private void DataListBindBytype(Label basictype, string typename, System.Collections.ArrayList PQList)
        {
            try
            {
                if (basictype.Text == "1")
                {
                    initDataList();
                    Plsel.Visible = true;
                    lblselType.Text = typename;
                    dltsel.DataSource = PQList;
                    dltsel.DataBind();
                }
                if (basictype.Text == "2")
                {
                    initDataList();
                    PlSelMore.Visible = true;
                    lblSelMoreType.Text = typename;
                    dltSelMore.DataSource = PQList;
                    dltSelMore.DataBind();
                }
                if (basictype.Text == "3")
                {
                    initDataList();
                    PlFillAVacancy.Visible = true;
                    lblFillAVacancyType.Text = typename;
                    dltFillAVacancy.DataSource = PQList;
                    dltFillAVacancy.DataBind();
                }
                if (basictype.Text == "4")
                {
                    initDataList();
                    PlDiscuss.Visible = true;
                    lblDiscussType.Text = typename;
                    dltDiscuss.DataSource = PQList;
                    dltDiscuss.DataBind();
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Called before each bind so that switching type does not leave the previous type's panel
        /// visible.
        /// </summary>
        private void initDataList()
        {
            Plsel.Visible = false;
            PlSelMore.Visible = false;
            PlFillAVacancy.Visible = false;
            PlDiscuss.Visible = false;
        }
        #endregion

        #region ItemDataBound
        /// <summary>
        /// Builds the radio options of one single-choice item from the question looked up by
        /// lblQID, then, when isExam is "1", selects the stored answer letter. Items without rbtsel
        /// are skipped, and any failure is swallowed so the remaining items still bind.
        /// </summary>
        private void dltsel_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID");
                RadioButtonList rbtsel = (RadioButtonList)e.Item.FindControl("rbtsel");
                if (rbtsel != null)
                {
                    QuestionInfo pqi = new QuestionInfo();
                    pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                    SelbyPQInfoBind(pqi, rbtsel);
                    //已考过，显示已经选择的答案
                    if (isExam.Text == "1")
                    {
                        StuScoreInfo ssi = new StuScoreInfo();
                        // The score row is keyed by person, exam and question id, the same key the
                        // Update methods use when saving.
                        ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());
                        // An empty stored answer leaves no option selected; a stored letter that
                        // is not among the added options makes the SelectedValue setter throw, and
                        // the catch below absorbs it.
                        if (ssi.Answer.Trim() != "")
                        {
                            rbtsel.SelectedValue = ssi.Answer;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Same flow for multiple choice: the checkboxes come from SelMorebyPQInfoBind, and
        /// GetSelMoreAnswer ticks each stored letter; the question id label here is lblQID1.
        /// </summary>
        private void dltSelMore_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID1");
                CheckBoxList cblSelMore = (CheckBoxList)e.Item.FindControl("cblSelMore");
                if (cblSelMore != null)
                {
                    QuestionInfo pqi = new QuestionInfo();
                    pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                    SelMorebyPQInfoBind(pqi, cblSelMore);
                    //已考过，回显已经选择的答案
                    if (isExam.Text == "1")
                    {
                        StuScoreInfo ssi = new StuScoreInfo();
                        ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());
                        GetSelMoreAnswer(ssi, cblSelMore);
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Fill-in items need no option list; only a non-empty stored answer is copied into
        /// txtFillAVacancy. There is no null check here, so an item lacking these controls raises
        /// an exception that the empty catch absorbs.
        /// </summary>
        private void dltFillAVacancy_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID2");
                TextBox txtFillAVacancy = (TextBox)e.Item.FindControl("txtFillAVacancy");
                QuestionInfo pqi = new QuestionInfo();
                pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                //已考过，回显已经选择的答案
                if (isExam.Text == "1")
                {
                    StuScoreInfo ssi = new StuScoreInfo();
                    ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());
                    if (ssi.Answer.Trim() != "")
                    {
                        txtFillAVacancy.Text = ssi.Answer;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Same flow as the fill-in handler, using lblQID3 and txtDiscuss.
        /// </summary>
        private void dltDiscuss_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID3");
                TextBox txtDiscuss = (TextBox)e.Item.FindControl("txtDiscuss");
                QuestionInfo pqi = new QuestionInfo();
                pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                //已考过，回显已经选择的答案
                if (isExam.Text == "1")
                {
                    StuScoreInfo ssi = new StuScoreInfo();
                    ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());
                    if (ssi.Answer.Trim() != "")
                    {
                        txtDiscuss.Text = ssi.Answer;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        #endregion

        #region  DropDataList绑定数据
        //绑定单选题
        private void SelbyPQInfoBind(QuestionInfo pqi, RadioButtonList Sel)
        {
            // Adds one radio item per non-empty option, checked in the order A to K and then O,
            // with text "   A.  " plus the option text and value "A"; L, M and N are not checked.
            // Example: SelA "2" and SelB "4" with the rest empty give two items, A and B.
            if (pqi.SelA != null && pqi.SelA.Length > 0)
            {
                ListItem li1 = new ListItem("   A.  " + pqi.SelA, "A");
                Sel.Items.Add(li1);
            }
            if (pqi.SelB != null && pqi.SelB.Length > 0)
            {
                ListItem li1 = new ListItem("   B.  " + pqi.SelB, "B");
                Sel.Items.Add(li1);
            }
            if (pqi.SelC != null && pqi.SelC.Length > 0)
            {
                ListItem li1 = new ListItem("   C.  " + pqi.SelC, "C");
                Sel.Items.Add(li1);
            }
            if (pqi.SelD != null && pqi.SelD.Length > 0)
            {
                ListItem li1 = new ListItem("   D.  " + pqi.SelD, "D");
                Sel.Items.Add(li1);
            }
            if (pqi.SelE != null && pqi.SelE.Length > 0)
            {
                ListItem li1 = new ListItem("   E.  " + pqi.SelE, "E");
                Sel.Items.Add(li1);
            }
            if (pqi.SelF != null && pqi.SelF.Length > 0)
            {
                ListItem li1 = new ListItem("   F.  " + pqi.SelF, "F");
                Sel.Items.Add(li1);
            }
            if (pqi.SelG != null && pqi.SelG.Length > 0)
            {
                ListItem li1 = new ListItem("   G.  " + pqi.SelG, "G");
                Sel.Items.Add(li1);
            }
            if (pqi.SelH != null && pqi.SelH.Length > 0)
            {
                ListItem li1 = new ListItem("   H.  " + pqi.SelH, "H");
                Sel.Items.Add(li1);
            }
            if (pqi.SelI != null && pqi.SelI.Length > 0)
            {
                ListItem li1 = new ListItem("   I.  " + pqi.SelI, "I");
                Sel.Items.Add(li1);
            }
            if (pqi.SelJ != null && pqi.SelJ.Length > 0)
            {
                ListItem li1 = new ListItem("   J.  " + pqi.SelJ, "J");
                Sel.Items.Add(li1);
            }
            if (pqi.SelK != null && pqi.SelK.Length > 0)
            {
                ListItem li1 = new ListItem("   K.  " + pqi.SelK, "K");
                Sel.Items.Add(li1);
            }
            if (pqi.SelO != null && pqi.SelO.Length > 0)
            {
                ListItem li1 = new ListItem("   O.  " + pqi.SelO, "O");
                Sel.Items.Add(li1);
            }
        }
        //绑定多选题
        private void SelMorebyPQInfoBind(QuestionInfo pqi, CheckBoxList SelMore)
        {
            // Uses the same twelve letters, text format and empty-option rule as the single-choice
            // binder, so stored letters match item values in the same way.
            if (pqi.SelA != null && pqi.SelA.Length > 0)
            {
                ListItem li1 = new ListItem("   A.  " + pqi.SelA, "A");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelB != null && pqi.SelB.Length > 0)
            {
                ListItem li1 = new ListItem("   B.  " + pqi.SelB, "B");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelC != null && pqi.SelC.Length > 0)
            {
                ListItem li1 = new ListItem("   C.  " + pqi.SelC, "C");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelD != null && pqi.SelD.Length > 0)
            {
                ListItem li1 = new ListItem("   D.  " + pqi.SelD, "D");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelE != null && pqi.SelE.Length > 0)
            {
                ListItem li1 = new ListItem("   E.  " + pqi.SelE, "E");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelF != null && pqi.SelF.Length > 0)
            {
                ListItem li1 = new ListItem("   F.  " + pqi.SelF, "F");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelG != null && pqi.SelG.Length > 0)
            {
                ListItem li1 = new ListItem("   G.  " + pqi.SelG, "G");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelH != null && pqi.SelH.Length > 0)
            {
                ListItem li1 = new ListItem("   H.  " + pqi.SelH, "H");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelI != null && pqi.SelI.Length > 0)
            {
                ListItem li1 = new ListItem("   I.  " + pqi.SelI, "I");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelJ != null && pqi.SelJ.Length > 0)
            {
                ListItem li1 = new ListItem("   J.  " + pqi.SelJ, "J");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelK != null && pqi.SelK.Length > 0)
            {
                ListItem li1 = new ListItem("   K.  " + pqi.SelK, "K");
                SelMore.Items.Add(li1);
            }
            if (pqi.SelO != null && pqi.SelO.Length > 0)
            {
                ListItem li1 = new ListItem("   O.  " + pqi.SelO, "O");
                SelMore.Items.Add(li1);
            }
        }
        //已经选择的多选题答案
        private void GetSelMoreAnswer(StuScoreInfo ssi, CheckBoxList SelMore)
        {
            // Walks the stored answer one character at a time and ticks the item whose value is
            // that letter, e.g. "ACD" ticks A, C and D. Characters outside A to K and O are
            // ignored, while a listed letter with no matching item makes FindByValue return null
            // and the resulting exception stops the loop.
            if (ssi.Answer.Trim() != "")
            {
                for (int i = 0; i < ssi.Answer.Length; i++)
                {
                    string answer = ssi.Answer.Substring(i, 1);
                    if (answer == "A")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "B")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "C")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "D")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "E")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "F")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "G")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "H")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "I")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "J")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "K")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                    if (answer == "O")
                    {
                        SelMore.Items.FindByValue(answer).Selected = true;
                    }
                }
            }
        }
        #endregion
        #region 保存学生试卷答案
        //根据类型更新答案
        private void UpdateStuPaperInfo()
        {
            try
            {
                // The basic type is read again from lblTypeid, the type that was on screen, rather
                // than taken from the basictype label.
                string typeBasictype = _QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
                UpdateListBybasictype(typeBasictype);
            }
            catch (System.Exception ex)
            {
                // The alert is registered before rethrowing, so it still renders when AutoSubmit
                // catches the exception and the page goes on to finish.
                this.Page.RegisterStartupScript("SaveError", "<script>alert('答案保存失败,请重新提交!');</script>");
                throw;
            }
        }
        private void UpdateListBybasictype(string basictype)
        {
            // Dispatches to the saver for codes "1" to "4"; any other code saves nothing.
            if (basictype == "1")
            {
                UpdateSel();
            }
            if (basictype == "2")
            {
                UpdateSelMore();
            }
            if (basictype == "3")
            {
                UpdateFillAVacancy();
            }
            if (basictype == "4")
            {
                UpdateDiscuss();
            }
        }
        private void UpdateSel()
        {
            try
            {
                foreach (DataListItem Item in dltsel.Items)
                {
                    RadioButtonList rbtsel = (RadioButtonList)Item.FindControl("rbtsel");
                    Label lblQID = (Label)Item.FindControl("lblQID");
                    // Only questions with a selected option are written; an unanswered radio list
                    // leaves the stored answer unchanged.
                    if (rbtsel.SelectedValue != "")
                    {
                        QuestionInfo pqi = new QuestionInfo();
                        // The question is read again by lblQID to get Question_Id, then the score
                        // row for person, exam and question is loaded, its Answer replaced and
                        // written back.
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);

                        StuScoreInfo ssi = new StuScoreInfo();
                        ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());
                        ssi.Answer = rbtsel.SelectedValue;
                        ssDAL.UpdatestuScoreInfoAnswer(ssi);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
        private void UpdateSelMore()
        {
            try
            {
                foreach (DataListItem Item in dltSelMore.Items)
                {
                    CheckBoxList cbl = (CheckBoxList)Item.FindControl("cblSelMore");
                    Label lblQID = (Label)Item.FindControl("lblQID1");
                    if (cbl != null)
                    {
                        QuestionInfo pqi = new QuestionInfo();
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                        StuScoreInfo ssi = new StuScoreInfo();
                        ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());

                        // Selected values are concatenated in list order, e.g. ticks on A and C
                        // give "AC"; with nothing ticked the stored answer is overwritten with an
                        // empty string, unlike the single-choice saver.
                        string selMoreAnswer = "";
                        for (int j = 0; j < cbl.Items.Count; j++)
                        {
                            if (cbl.Items[j].Selected)
                            {
                                selMoreAnswer += cbl.Items[j].Value;
                            }
                        }
                        ssi.Answer = selMoreAnswer;
                        ssDAL.UpdatestuScoreInfoAnswer(ssi);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
        private void UpdateFillAVacancy()
        {
            try
            {
                foreach (DataListItem Item in dltFillAVacancy.Items)
                {
                    TextBox txtFillAVacancy = (TextBox)Item.FindControl("txtFillAVacancy");
                    Label lblQID = (Label)Item.FindControl("lblQID2");
                    if (txtFillAVacancy != null)
                    {
                        QuestionInfo pqi = new QuestionInfo();
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                        StuScoreInfo ssi = new StuScoreInfo();
                        ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());

                        // The text is stored as typed, and an empty box clears a previous answer.
                        ssi.Answer = txtFillAVacancy.Text;
                        ssDAL.UpdatestuScoreInfoAnswer(ssi);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
        private void UpdateDiscuss()
        {
            try
            {
                foreach (DataListItem Item in dltDiscuss.Items)
                {
                    TextBox txtDiscuss = (TextBox)Item.FindControl("txtDiscuss");
                    Label lblQID = (Label)Item.FindControl("lblQID3");
                    if (txtDiscuss != null)
                    {
                        QuestionInfo pqi = new QuestionInfo();
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                        StuScoreInfo ssi = new StuScoreInfo();
                        ssi = ssDAL.GetstuScoreInfoID(Person_Id.Text, ExamID.Text, pqi.Question_Id.ToString());
                        // Same overwrite rule as the fill-in saver: an empty box clears the stored
                        // answer.
                        ssi.Answer = txtDiscuss.Text;
                        ssDAL.UpdatestuScoreInfoAnswer(ssi);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
        //更新提交
        private void AutoSubmit()
        {
            // Saving must come first, while lblTypeid still names the type that the posted
            // controls belong to; only then are lblTypeid and basictype switched to TxtTypeid and
            // the lists rebound. If saving throws, the catch skips the rebind.
            try
            {
                UpdateStuPaperInfo();
                lblTypeid.Text = TxtTypeid.Text.Trim();
                basictype.Text = _QuestionTypeDAL.GetQtBasictype(lblTypeid.Text);
                DataListBind();       
            }
            catch (System.Exception ex)
            {
            }
        }
        #endregion
    }
}
