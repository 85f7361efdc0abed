/*
 * Lets an administrator renumber, rescore and delete the questions on one exam paper. On first
 * load it reads the paper id and return page from the query string, and binds the outer DataList
 * to every question type only when _StuScoreDAL.IsStubyPaperId returns true; otherwise it
 * redirects back with an error message. Each outer row's ItemDataBound loads that type's questions
 * on this paper and binds one of four inner repeaters, chosen by the row's basic-type label, whose
 * own handlers fill in numbers and option text. Saving walks the same control tree to collect
 * edited QuestionInfo objects for one bulk update, and both save and delete rebind the whole list.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Drawing2D;
using global::Exam.Modules.DAL;

namespace Exam.Modules.Sys
{
    public class PaperQuestionEdit : System.Web.UI.Page
    {
        protected Panel Panel2;
        protected Panel Panel1;
        protected Panel Panel3;
        protected DataList dltsel;
        protected DataList dltSelMore;
        protected DataList dltFillAVacancy;
        protected Panel Panel4;
        protected DataList dlt;
        protected DataList dltDiscuss;
        protected DataList dtlPaperQuestion;
        protected Label lbl_Title;
        protected Label Label11;
        /// <summary>
        /// The query string is read only on the first request, so later handlers get the page id,
        /// the return URL and the paper id from these labels' text.
        /// </summary>
        protected Label lblpageid;
        protected Label lblreturnurl;
        protected Label paperId;
        protected Button btnSave;
        protected Button Button1;
        /// <summary>
        /// Set by scoreBind to the paper's total score; every type row overwrites it with the
        /// result of the same call.
        /// </summary>
        protected Label lblScore;

        /// <summary>
        /// Every database read and write on this page goes through these data-access objects,
        /// created once per page instance.
        /// </summary>
        global::Exam.Modules.DAL.PaperQuestionDAL pqDAL = new global::Exam.Modules.DAL.PaperQuestionDAL();
        global::Exam.Modules.DAL.PaperDAL pDAL = new global::Exam.Modules.DAL.PaperDAL();
        global::Exam.Modules.DAL.QuestionTypeDAL _QuestionTypeDAL = new global::Exam.Modules.DAL.QuestionTypeDAL();
        global::Exam.Modules.DAL.StuScoreDAL _StuScoreDAL = new global::Exam.Modules.DAL.StuScoreDAL();
        private void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; save, delete and back postbacks rely on the
            // label values stored here.
            if (!IsPostBack)
            {


                if (Request.QueryString["id"] != null)
                {
                    paperId.Text = Request.QueryString["id"].Trim();
                }
                // Without an id in the query string, paperId keeps its markup text and the lookup
                // uses that; indexing [0] throws when no paper matches.
                PaperInfo pi = (PaperInfo)pDAL.GetPaperInfoByID(paperId.Text)[0];
                lbl_Title.Text = pi.Paper_name;
                if (Request.QueryString["pageid"] != null)
                {
                    lblpageid.Text = Request.QueryString["pageid"].Trim();
                }
                // The return target is the referring page's path, or the admin paper list when
                // there is no referrer; the current query string is then appended, so a referrer
                // /list.aspx and query id=5&pageid=2 give /list.aspx?id=5&pageid=2.
                lblreturnurl.Text = Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "/exam/modules/sys/admin_paper.aspx";
                lblreturnurl.Text+="?"+Request.QueryString.ToString();
                // Questions are bound for editing only when IsStubyPaperId returns true; otherwise
                // the message (paper already used, questions cannot be edited) is added as the err
                // parameter and the user is sent back.
                if (_StuScoreDAL.IsStubyPaperId(paperId.Text))
                {

                    dtlPaperQuestionBind();
                }
                else
                {
                    lblreturnurl.Text += "&err=试卷已使用，不能编辑试题";
                    Response.Redirect(lblreturnurl.Text);
                }
            }
        }
        /// <summary>
        /// Handlers are attached before base.OnInit so Load, Click and ItemDataBound are wired
        /// before the lifecycle raises them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            btnSave.Click += new EventHandler(btnSave_Click);
            Button1.Click += new EventHandler(Button1_Click);
            dtlPaperQuestion.ItemDataBound += new DataListItemEventHandler(dtlPaperQuestion_ItemDataBound);
            this.Load += new EventHandler(Page_Load);
        }
        /// <summary>
        /// Builds the summary for one question-type row: typename, then that type's question count
        /// and score total on this paper. An empty typeid returns info unchanged. It also refreshes
        /// lblScore with the paper total, passing an empty question id.
        /// </summary>
        private string scoreBind(string typeid, string info, string typename)
        {
            if (typeid != "")
            {
                info += typename + "： ";
                info += "   (共" + pqDAL.GetPQCountbyTyepId(typeid, paperId.Text) + "题 , 共" + pqDAL.GetPQScoreCountbyTyepId(typeid, paperId.Text) + "分 ) ";
                lblScore.Text = pqDAL.GetScorebyPaperIDAndQuestionID(paperId.Text, "");
            }
            return info;
        }
        /// <summary>
        /// Binds one outer row per question type; per-type content comes from
        /// dtlPaperQuestion_ItemDataBound. Called on first load and after save and delete so shown
        /// numbers match the database.
        /// </summary>
        private void dtlPaperQuestionBind()
        {
            ArrayList dt = _QuestionTypeDAL.GetQuestionType();
            dtlPaperQuestion.DataSource = dt;
            dtlPaperQuestion.DataBind();
        }
        /// <summary>
        /// Collects edited rows from the posted control tree, sends them in one UpateALLNo call,
        /// then rebinds to show the stored values.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            pqDAL.UpateALLNo(UpdateList());
            dtlPaperQuestionBind();
        }
        /// <summary>
        /// Visits every outer row in display order, locating its type label and four repeaters by
        /// ID; these IDs must match the markup or FindControl returns null.
        /// </summary>
        private ArrayList UpdateList()
        {
            ArrayList List = new ArrayList();
            foreach (DataListItem item in dtlPaperQuestion.Items)
            {
                Label lblbasictype;
                Repeater sel;
                Repeater SelMore;
                Repeater FillAVacancy;
                Repeater Discuss;
                lblbasictype = (Label)item.FindControl("lblbasictype");
                sel = (Repeater)item.FindControl("rptsel");
                SelMore = (Repeater)item.FindControl("rptSelMore");
                FillAVacancy = (Repeater)item.FindControl("rptFillAVacancy");
                Discuss = (Repeater)item.FindControl("rptDiscuss");
                UpdateListBybasictype(List, lblbasictype, sel, SelMore, FillAVacancy, Discuss);
            }
            return List;
        }
        /// <summary>
        /// Only the repeater matching the row's type label is read; the four labels are the
        /// single-choice, multiple-choice, fill-in-blank and text-type names also tested in
        /// rptBind, so any other text adds nothing.
        /// </summary>
        private void UpdateListBybasictype(ArrayList List, Label basictype, Repeater sel, Repeater SelMore, Repeater FillAVacancy, Repeater Discuss)
        {
            if (basictype.Text == "单选类题型")
            {
                UpdateListByRepeater(List, sel);
            }
            if (basictype.Text == "多选类题型")
            {
                UpdateListByRepeater(List, SelMore);
            }
            if (basictype.Text == "填空类题型")
            {
                UpdateListByRepeater(List, FillAVacancy);
            }
            if (basictype.Text == "文字类题型")
            {
                UpdateListByRepeater(List, Discuss);
            }
        }
        /// <summary>
        /// For each repeater row, the first non-empty id label among lblQID to lblQID3 decides
        /// which number and score text boxes are read, since each repeater template uses its own
        /// suffix. The stored question is reloaded and only non-empty boxes overwrite Question_No
        /// or Question_score, so a blank box keeps the database value. Values pass through
        /// pqDAL.InputText before assignment.
        /// </summary>
        private void UpdateListByRepeater(ArrayList List, Repeater RptPQInfo)
        {
            try
            {
                QuestionInfo pqi = new QuestionInfo();
                foreach (RepeaterItem item in RptPQInfo.Items)
                {

                    pqi = new QuestionInfo();
                    Label lblQID = (Label)item.FindControl("lblQID");
                    Label lblQID1 = (Label)item.FindControl("lblQID1");
                    Label lblQID2 = (Label)item.FindControl("lblQID2");
                    Label lblQID3 = (Label)item.FindControl("lblQID3");
                    TextBox txtNO = (TextBox)item.FindControl("txtNO");
                    TextBox txtscore = (TextBox)item.FindControl("txtscore");
                    TextBox txtNO1 = (TextBox)item.FindControl("txtNO1");
                    TextBox txtscore1 = (TextBox)item.FindControl("txtscore1");
                    TextBox txtNO2 = (TextBox)item.FindControl("txtNO2");
                    TextBox txtscore2 = (TextBox)item.FindControl("txtscore2");
                    TextBox txtNO3 = (TextBox)item.FindControl("txtNO3");
                    TextBox txtscore3 = (TextBox)item.FindControl("txtscore3");
                    if (lblQID != null && lblQID.Text != "")
                    {
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);

                        if (txtNO.Text != "")
                        {
                            pqi.Question_No = pqDAL.InputText(txtNO.Text.Trim());
                        }
                        if (txtscore.Text != "")
                        {
                            pqi.Question_score = pqDAL.InputText(txtscore.Text.Trim());
                        }
                        List.Add(pqi);

                    }
                    else if (lblQID1 != null && lblQID1.Text != "")
                    {
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID1.Text);

                        if (txtNO1.Text != "")
                        {
                            pqi.Question_No = pqDAL.InputText(txtNO1.Text.Trim());
                        }
                        if (txtscore1.Text != "")
                        {
                            pqi.Question_score = pqDAL.InputText(txtscore1.Text.Trim());
                        }
                        List.Add(pqi);

                    }
                    else if (lblQID2 != null && lblQID2.Text != "")
                    {
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID2.Text);

                        if (txtNO2.Text != "")
                        {
                            pqi.Question_No = pqDAL.InputText(txtNO2.Text.Trim());
                        }
                        if (txtscore2.Text != "")
                        {
                            pqi.Question_score = pqDAL.InputText(txtscore2.Text.Trim());
                        }
                        List.Add(pqi);

                    }
                    else if (lblQID3 != null && lblQID3.Text != "")
                    {
                        pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID3.Text);

                        if (txtNO3.Text != "")
                        {
                            pqi.Question_No = pqDAL.InputText(txtNO3.Text.Trim());
                        }
                        if (txtscore3.Text != "")
                        {
                            pqi.Question_score = pqDAL.InputText(txtscore3.Text.Trim());
                        }
                        List.Add(pqi);

                    }
                }
            }
            catch (Exception ex)
            {
                // A failure shows a save-failed alert, yet entries already added stay in List and
                // btnSave_Click still passes them to UpateALLNo.
                Response.Write("<script>alert('保存失败');</script>");
            }
        }
        /// <summary>
        /// Appends each non-empty option to lblSel as a lettered HTML line, e.g. SelA "red" and
        /// SelB "blue" yield "  A.  red&lt;br&gt;   B.  blue&lt;br&gt;". Text is appended rather
        /// than replaced, so the label must start empty for a clean list.
        /// </summary>
        private void SelbyPQInfo(QuestionInfo pqi, Label lblSel)
        {
            if (pqi.SelA != null && pqi.SelA.Length > 0)
            {
                lblSel.Text += "  A.  " + pqi.SelA + "<br>";
            }
            if (pqi.SelB != null && pqi.SelB.Length > 0)
            {
                lblSel.Text += "   B.  " + pqi.SelB + "<br>";
            }
            if (pqi.SelC != null && pqi.SelC.Length > 0)
            {
                lblSel.Text += "   C.  " + pqi.SelC + "<br>";
            }
            if (pqi.SelD != null && pqi.SelD.Length > 0)
            {
                lblSel.Text += "   D.  " + pqi.SelD + "<br>";
            }
            if (pqi.SelE != null && pqi.SelE.Length > 0)
            {
                lblSel.Text += "   E.  " + pqi.SelE + "<br>";
            }
            if (pqi.SelF != null && pqi.SelF.Length > 0)
            {
                lblSel.Text += "   F.  " + pqi.SelF + "<br>";
            }
            if (pqi.SelG != null && pqi.SelG.Length > 0)
            {
                lblSel.Text += "   G.  " + pqi.SelG + "<br>";
            }
            if (pqi.SelH != null && pqi.SelH.Length > 0)
            {
                lblSel.Text += "   H.  " + pqi.SelH + "<br>";
            }
            if (pqi.SelI != null && pqi.SelI.Length > 0)
            {
                lblSel.Text += "   I.  " + pqi.SelI + "<br>";
            }
            if (pqi.SelJ != null && pqi.SelJ.Length > 0)
            {
                lblSel.Text += "   J.  " + pqi.SelJ + "<br>";
            }
            if (pqi.SelK != null && pqi.SelK.Length > 0)
            {
                lblSel.Text += "   K.  " + pqi.SelK + "<br>";
            }
            if (pqi.SelO != null && pqi.SelO.Length > 0)
            {
                lblSel.Text += "   O.  " + pqi.SelO + "<br>";
            }
        }
        /// <summary>
        /// Redirects to the return URL captured on first load, which already carries the original
        /// query string.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            PaperInfo pi = (PaperInfo)pDAL.GetPaperInfoByID(paperId.Text.Trim())[0];
            if (lblreturnurl.Text.ToLower() == "/exam/modules/sys/admin_paper.aspx")
            {
                Response.Redirect(lblreturnurl.Text);
            }
            else
            {
                Response.Redirect(lblreturnurl.Text);
            }

        }
        /// <summary>
        /// Fills a single-choice row: reloads the question by the id in lblQID, shows its current
        /// number in txtNO and writes its options. Exceptions are suppressed so one failing row
        /// does not stop the remaining rows from binding.
        /// </summary>
        protected void rptsel_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            try
            {

                Label lblQID = (Label)e.Item.FindControl("lblQID");
                if (lblQID != null && lblQID.Text != "")
                {
                    TextBox txtNO = (TextBox)e.Item.FindControl("txtNO");
                    Label lblSel = (Label)e.Item.FindControl("lblSel");
                    QuestionInfo pqi = new QuestionInfo();
                    pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                    txtNO.Text = pqi.Question_No;
                    SelbyPQInfo(pqi, lblSel);
                }

            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Multiple-choice rows follow the same steps with the suffix-1 controls and lblSelMore.
        /// </summary>
        protected void rptSelMore_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID1");
                if (lblQID != null && lblQID.Text != "")
                {
                    TextBox txtNO = (TextBox)e.Item.FindControl("txtNO1");
                    Label lblSelMore = (Label)e.Item.FindControl("lblSelMore");
                    QuestionInfo pqi = new QuestionInfo();
                    pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                    txtNO.Text = pqi.Question_No;
                    SelbyPQInfo(pqi, lblSelMore);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fill-in-blank rows only receive their current number; no option text is written.
        /// </summary>
        protected void rptFillAVacancy_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID2");
                if (lblQID != null && lblQID.Text != "")
                {
                    TextBox txtNO = (TextBox)e.Item.FindControl("txtNO2");
                    QuestionInfo pqi = new QuestionInfo();
                    pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                    txtNO.Text = pqi.Question_No;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Text-type rows use the suffix-3 controls and likewise only show the number.
        /// </summary>
        protected void rptDiscuss_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            try
            {
                Label lblQID = (Label)e.Item.FindControl("lblQID3");
                if (lblQID != null && lblQID.Text != "")
                {
                    TextBox txtNO = (TextBox)e.Item.FindControl("txtNO3");
                    QuestionInfo pqi = new QuestionInfo();
                    pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                    txtNO.Text = pqi.Question_No;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Per type row: writes the count and score summary into lblQS, loads that type's questions
        /// for this paper and passes them to rptBind. On error an alert is written to the response
        /// and the row stays partly bound.
        /// </summary>
        private void dtlPaperQuestion_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            try
            {
                Label lblbasictype = (Label)e.Item.FindControl("lblbasictype");
                Label lbltypeid = (Label)e.Item.FindControl("lbltypeid");
                Label lblQS = (Label)e.Item.FindControl("lblQS");
                Repeater sel = (Repeater)e.Item.FindControl("rptSel");
                Repeater SelMore = (Repeater)e.Item.FindControl("rptSelMore");
                Repeater FillAVacancy = (Repeater)e.Item.FindControl("rptFillAVacancy");
                Repeater Discuss = (Repeater)e.Item.FindControl("rptDiscuss");

                lblQS.Text = scoreBind(lbltypeid.Text, "", "");
                ArrayList List = new ArrayList();
                List = pqDAL.GetPaperQuestionInfobyIDOrPaperid(paperId.Text, lbltypeid.Text);
                rptBind(lblbasictype.Text, List, sel, SelMore, FillAVacancy, Discuss);
            }

            catch (Exception ex)
            {
                Response.Write("<script>alert('试题读取失败');</script>");
            }
        }
        /// <summary>
        /// Hides all four repeaters, then shows and binds only the one whose label matches
        /// basictype; a type matching none of the four leaves the repeaters' visibility as the
        /// markup set it.
        /// </summary>
        private void rptBind(string basictype, ArrayList PQList, Repeater Sel, Repeater SelMore, Repeater FillAVacancy, Repeater Discuss)
        {
            try
            {
                if (basictype == "单选类题型")
                {
                    initRepeater(Sel, SelMore, FillAVacancy, Discuss);
                    Sel.Visible = true;
                    Sel.DataSource = PQList;
                    Sel.DataBind();
                }
                if (basictype == "多选类题型")
                {
                    initRepeater(Sel, SelMore, FillAVacancy, Discuss);
                    SelMore.Visible = true;
                    SelMore.DataSource = PQList;
                    SelMore.DataBind();
                }
                if (basictype == "填空类题型")
                {
                    initRepeater(Sel, SelMore, FillAVacancy, Discuss);
                    FillAVacancy.Visible = true;
                    FillAVacancy.DataSource = PQList;
                    FillAVacancy.DataBind();
                }
                if (basictype == "文字类题型")
                {
                    initRepeater(Sel, SelMore, FillAVacancy, Discuss);
                    Discuss.Visible = true;
                    Discuss.DataSource = PQList;
                    Discuss.DataBind();
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void initRepeater(Repeater Sel, Repeater SelMore, Repeater FillAVacancy, Repeater Discuss)
        {
            Sel.Visible = false;
            SelMore.Visible = false;
            FillAVacancy.Visible = false;
            Discuss.Visible = false;
        }

        /// <summary>
        /// The paper-question id comes from the clicked LinkButton's CommandName; after deletion
        /// the whole list is rebound so counts and totals refresh.
        /// </summary>
        protected void del_Click(object sender, EventArgs e)
        {
            // 获取被点中的链接按钮本身
            LinkButton imgbtn = (LinkButton)sender;
            // 获取被点中按钮的Command参数传值（试卷试题ID）
            string pqid = imgbtn.CommandName;
            pqDAL.DeletePaperQuestionInfo(pqid);
            dtlPaperQuestionBind();
        }
    }
}
