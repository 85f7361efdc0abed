/*
 * Shows the questions of one exam paper read-only, grouped by question type. First load reads the
 * paper id and page id from the query string, shows the paper name, binds one DataList row per
 * question type and records a return URL for the back button. Each row's ItemDataBound writes that
 * type's count and score summary, loads its questions and binds the one repeater matching the
 * basic type; choice repeaters then append lettered option text. There is no save or delete, and
 * exceptions are not caught in any handler.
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
    public class PaperQuestionSee : System.Web.UI.Page
    {
        protected Label lbl_Title;
        protected Label Label11;
        protected Label lblScore;
        protected DataList dtlPaperQuestion;
        protected Button Button1;
        /// <summary>
        /// The query string is read only on first load, so the back button relies on paperId and
        /// lblreturnurl kept in these labels.
        /// </summary>
        protected Label paperId;
        protected Label lblreturnurl;
        protected Label lblpageid;

        global::Exam.Modules.DAL.PaperDAL pDAL = new global::Exam.Modules.DAL.PaperDAL();
        global::Exam.Modules.DAL.PaperQuestionDAL pqDAL = new global::Exam.Modules.DAL.PaperQuestionDAL();
        global::Exam.Modules.DAL.QuestionTypeDAL _QuestionTypeDAL = new global::Exam.Modules.DAL.QuestionTypeDAL();
        global::Exam.Modules.DAL.StuScoreDAL _StuScoreDAL = new global::Exam.Modules.DAL.StuScoreDAL();
        private void Page_Load(object sender, EventArgs e)
        {
            // All setup happens on the first request; the only postback is the back button.
            if (!IsPostBack)
            {
                if (Request.QueryString["id"] != null)
                {
                    paperId.Text = Request.QueryString["id"].Trim();
                }
                // Without an id in the query string, the lookup uses paperId's markup text;
                // indexing [0] throws when no paper matches.
                PaperInfo pi = (PaperInfo)pDAL.GetPaperInfoByID(paperId.Text)[0];
                lbl_Title.Text = pi.Paper_name;
                if (Request.QueryString["pageid"] != null)
                {
                    lblpageid.Text = Request.QueryString["pageid"].Trim();
                }
                // Binding runs before the return URL is set; nothing in the bind path reads
                // lblreturnurl.
                dtlPaperQuestionBind();

                // Return target is the referrer's path, or the admin paper list without a
                // referrer, followed by "?" and the current query string.
                lblreturnurl.Text = Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "/exam/modules/sys/admin_paper.aspx";
                string queryString = Request.QueryString.ToString();
                lblreturnurl.Text +="?"+ queryString;

            }

        }
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            dtlPaperQuestion.ItemDataBound += new DataListItemEventHandler(dtlPaperQuestion_ItemDataBound);
            Button1.Click += new EventHandler(Button1_Click);
            this.Load += new EventHandler(Page_Load);
        }
        /// <summary>
        /// Returns info plus typename and that type's question count and score total on this paper;
        /// an empty typeid returns info unchanged. Also sets lblScore to the paper total, passing
        /// an empty question id.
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
        /// One outer row per question type; row content is filled by
        /// dtlPaperQuestion_ItemDataBound.
        /// </summary>
        private void dtlPaperQuestionBind()
        {
            ArrayList dt = _QuestionTypeDAL.GetQuestionType();
            dtlPaperQuestion.DataSource = dt;
            dtlPaperQuestion.DataBind();
        }
        /// <summary>
        /// Appends each non-empty option as a lettered HTML line, e.g. SelA "yes" gives "  A.
        /// yes&lt;br&gt;"; the label must start empty since text is appended.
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
        /// info stays empty, so the redirect goes to the stored return URL unchanged.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {

            PaperInfo pi = (PaperInfo)pDAL.GetPaperInfoByID(paperId.Text.Trim())[0];
            String info = "";
            if (lblreturnurl.Text.ToLower() == "/exam/modules/sys/admin_paper.aspx")
            {
                Response.Redirect(lblreturnurl.Text + info);
            }
            else
            {
                Response.Redirect(lblreturnurl.Text + info);
            }

        }
        /// <summary>
        /// Reloads the single-choice question named by lblQID and appends its options to lblSel.
        /// </summary>
        protected void rptsel_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Label lblQID = (Label)e.Item.FindControl("lblQID");
            if (lblQID != null && lblQID.Text != "")
            {
                Label lblSel = (Label)e.Item.FindControl("lblSel");
                QuestionInfo pqi = new QuestionInfo();
                pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                SelbyPQInfo(pqi, lblSel);
            }
        }
        /// <summary>
        /// Multiple-choice rows use lblQID1 and write options into lblSelMore.
        /// </summary>
        protected void rptSelMore_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Label lblQID = (Label)e.Item.FindControl("lblQID1");
            if (lblQID != null && lblQID.Text != "")
            {
                Label lblSelMore = (Label)e.Item.FindControl("lblSelMore");
                QuestionInfo pqi = new QuestionInfo();
                pqi = pqDAL.GetPaperQuestionInfoByPQid(lblQID.Text);
                SelbyPQInfo(pqi, lblSelMore);
            }
        }

        /// <summary>
        /// Nothing extra is written for fill-in-blank rows, and the same holds for text-type rows
        /// below.
        /// </summary>
        protected void rptFillAVacancy_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Label lblQID = (Label)e.Item.FindControl("lblQID2");
            if (lblQID != null && lblQID.Text != "")
            {
            }
        }

        protected void rptDiscuss_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Label lblQID = (Label)e.Item.FindControl("lblQID3");
            if (lblQID != null && lblQID.Text != "")
            {

            }
        }

        /// <summary>
        /// Per type row: sets the summary in lblQS, loads that type's questions for this paper and
        /// binds the matching repeater; a null control or failed lookup throws out of the binding.
        /// </summary>
        private void dtlPaperQuestion_ItemDataBound(object sender, DataListItemEventArgs e)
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
        /// <summary>
        /// Only a basictype equal to one of the four type labels shows and binds a repeater; any
        /// other value changes nothing.
        /// </summary>
        private void rptBind(string basictype, ArrayList PQList, Repeater Sel, Repeater SelMore, Repeater FillAVacancy, Repeater Discuss)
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
        /// <summary>
        /// Hiding all four first ensures at most one repeater shows per type row.
        /// </summary>
        private void initRepeater(Repeater Sel, Repeater SelMore, Repeater FillAVacancy, Repeater Discuss)
        {
            Sel.Visible = false;
            SelMore.Visible = false;
            FillAVacancy.Visible = false;
            Discuss.Visible = false;
        }

    }
}
