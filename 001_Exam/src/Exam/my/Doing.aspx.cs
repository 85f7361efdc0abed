/*
 * Runs one sitting of an exam activity for the signed-in staff member. Page_Init validates
 * activeid and loads the activity, enforcing its time window and attempt limit. On the first GET
 * it records an exam_answer row, and on every request it rebuilds one control per question inside
 * content. Page_Load prefills the user's details. Button1_Click reads each control back by its
 * ctrl-prefixed id, packs the answers into XML, stores the XML on the recorded row and redirects
 * to auto_setscore.aspx.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using DNHelper;


namespace exam.my
{
    public partial class Doing : System.Web.UI.Page
    {

        /// <summary>
        /// Activity id taken from the query string. It stays "0" when Page_Init rejects the value,
        /// and every SQL string here concatenates it.
        /// </summary>
        public string activeid = "0";

        public bool isvote = true;
        public string during = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET prefills these boxes. On postback they keep what the user typed,
            // which Button1_Click then saves.
            if (!Page.IsPostBack)
            {
                string sql = "select * from exam_paper_users where sid=" + activeid + " and uid=" + ProfileHelper.GetStaffId;

                DataTable dt1 = DBHelper.Instance.ExeDataSet(sql).Tables[0];
                // When this activity has no row for the user, the three boxes stay empty for the
                // user to fill in.
                if (dt1.Rows.Count > 0)
                {
                    truename.Text = dt1.Rows[0]["displayname"].ToString();
                    dept.Text = dt1.Rows[0]["dept"].ToString();
                    staffcode.Text = dt1.Rows[0]["uid"].ToString();
                }

            }
        }
        /// <summary>
        /// Runs before Page_Load, so activeid, the answer row id and the question controls exist
        /// before Load and the click handler run.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            try
            {
                // Validation only: a missing or non-integer activeid ends Init early, with
                // activeid left at "0" and no question controls built.
                int.Parse(Request.QueryString["activeid"]);
            }
            catch
            {
                return;
            }
            if (Request.QueryString["activeid"] != null)
            {
                activeid = Request.QueryString["activeid"];
            }

            SqlDataReader dr = DBHelper.Instance.ExeDataReader(" select * from survery_defineactive where id=" + activeid);
            dr.Read();

            // When no activity matches, the button is disabled and no questions are built.
            if (!dr.HasRows)
            {
                dr.Close();
                Button1.Enabled = false;
                return;
            }

            lbl_title.Text = dr["title"].ToString();
            this.Header.Title = dr["title"].ToString();

            DateTime begintime = DateTime.Parse(dr["begintime"].ToString());
            DateTime endtime = DateTime.Parse(dr["endtime"].ToString());
            int times = int.Parse(dr["times"].ToString());

            DateTime a = DateTime.Now;

            // The deadline is now plus the activity's during minutes. For example, 45 minutes read
            // at 09:20:00 gives 10:05:00 in the time part of the string.
            a = a.AddMinutes(int.Parse(dr["during"].ToString()));

          
            during = a.ToString("yyyy-MM-dd HH:mm:ss");

            dr.Close();

            // Any value under the session key isview skips both the time-window checks and the
            // attempt limit below.
            bool isview = (Session["isview"] == null ? false : true);
            // The sentinel date marks an open bound, so the start check runs only when a real
            // begin time is set, and the end check likewise.
            if (begintime != DateTime.Parse("1900-1-1"))
            {
                if (begintime > DateTime.Now && isview == false)
                {
                    Button1.Enabled = false;
                    Helper.Result(Page, "投票还未开始");

                    Button1.Text = "考试还未开始";
                    return;
                }
            }
            if (endtime != DateTime.Parse("1900-1-1"))
            {
                if (endtime < DateTime.Now && isview == false)
                {
                    Button1.Enabled = false;
                    Button1.Text = "考试已经结束";
                    Helper.Result(Page, "投票已经结束");


                    return;
                }
            }


            if (times > 0)
            {

                int cur = int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from exam_answer where uid=" + ProfileHelper.GetStaffId + " and activeid=" + activeid).ToString());
                // Each opening inserts a row, so a postback already counts its own row. With times
                // 1, the first GET sees cur 0 and proceeds, and its submit sees cur 1 where 1 > 1
                // is false. A second GET sees 1 >= 1 and is refused.
                if ((Page.IsPostBack ? cur > times : cur >= times) && isview == false)    //回发时本次打开所记的一次已在其中
                {
                    Button1.Enabled = false;
                    Button1.Text = "您已经参加过考试";
                    Helper.Result(Page, "您已经参加过考试");
                    return;
                }

            }
            if (!Page.IsPostBack)
            {
                // One row is created per opening. Its identity, kept in hf_newid, survives the
                // postback and identifies the row that Button1_Click updates.
                hf_newid.Value = (DBHelper.Instance.ExeScalar(" insert into exam_answer (activeid, uid, staffcode) values (" + activeid + ",'" + ProfileHelper.GetStaffId + "',   '" + ProfileHelper.GetStaffCode + "' ); select SCOPE_IDENTITY() ")).ToString();
            }

            // Controls are rebuilt on every request, postbacks included, and in Init, so ASP.NET
            // can load their posted values before Button1_Click looks them up. Skipping this on
            // postback would leave FindControl nothing to find.
            string _sql = " select  distinct      id,  col,    types,       subject , points from  survery_subjects where activeid=" + activeid + " order by id asc ";
            DataSet ds = DBHelper.Instance.ExeDataSet(_sql);

            int num = 0;
            int count1 = ds.Tables[0].Rows.Count;
            for (int i = 0; i < count1; i++)
            {
                DataRow dr1 = ds.Tables[0].Rows[i];

                string types = dr1["types"].ToString();
               
                // num is the displayed number, and Label rows are headings that do not advance it.
                // For example, rows Label, RadioButtonList, Label, TextBox are shown as -, 1, -,
                // 2.
                if (types != "Label")    //对于纯Label，不计数
                {
                    num++;
                }
                int col = int.Parse(dr1["col"].ToString());

                string subjects = dr1["subject"].ToString();

                string id = dr1["id"].ToString();

                // "ctrl" plus the subject id is the key that Button1_Click rebuilds to find each
                // control.
                string ctrlid = "ctrl" + id;
                string points = dr1["points"].ToString();

                AddSingleLine(id, types, subjects, ctrlid, col, points, num);

            }

        }

        #region 拼界面 

        /// <summary>
        /// Appends one table row to content: literal HTML opening the row, the control for the
        /// question type, then literal HTML closing it. Types not listed add nothing, and
        /// Button1_Click stores an empty answer for them.
        /// </summary>
        public void AddSingleLine(string id, string types, string subjects, string ctrlid, int col, string points,int idx)
        {

            switch (types)
            {
                case "Label":
                    Literal lit0 = new Literal();
                    lit0.Text = "  <tr > <td class='tdLabel qtype'   colSpan=4> ";
                    content.Controls.Add(lit0);
                    Label lbl0 = new Label();
                    lbl0.ID = ctrlid;
                    lbl0.Text = subjects;
                    lbl0.CssClass = "votelabel";
                    content.Controls.Add(lbl0);
                    Literal lit01 = new Literal();
                    lit01.Text = "</td></tr> ";
                    content.Controls.Add(lit01);

                    break;

                case "RadioButtonList":
                    Literal lit1 = new Literal();
                    lit1.Text = "  <tr> <td class=tdLabel colSpan=4>" + idx + "." + subjects +" ("+points+"分) ";
                    content.Controls.Add(lit1);

                    RadioButtonList rbl = new RadioButtonList();
                    rbl.ID = ctrlid;
                    rbl.RepeatColumns = 1;
                    rbl.RepeatColumns = col;
                    rbl.CssClass="voteradiobuttonlist";
                    rbl.RepeatDirection = RepeatDirection.Vertical;


                    System.Data.SqlClient.SqlCommand cmdMy = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection cnMy = new System.Data.SqlClient.SqlConnection(Helper.GetCon());

                    cmdMy.Connection = cnMy;
                    cmdMy.CommandText = "select  itemid,  id, item,alpha from  survery_options where activeid=" + activeid + " and id=" + id;
                    cnMy.Open();
                    SqlDataReader dataReader = cmdMy.ExecuteReader();
                    while (dataReader.Read())
                    {
                        // Each option's value is its letter alone, while its text is letter, dot
                        // and option text, e.g. value B with text B.Paris. The options come from
                        // survery_options for this activity and subject.
                        ListItem item = new ListItem();
                        item.Value = dataReader["alpha"].ToString();
                        item.Text = dataReader["alpha"] + "." + dataReader["item"];
                        rbl.Items.Add(item);
                    }
                    cnMy.Close();

                    content.Controls.Add(rbl);

                    Literal lit2 = new Literal();
                    lit2.Text ="   </td></tr> ";
                    content.Controls.Add(lit2);

                    break;
                case "CheckBoxList":

                    Literal lit21 = new Literal();
                    lit21.Text = "  <tr> <td class=tdLabel colSpan=4>" + idx + "." + subjects + " (" + points + "分) ";
                    content.Controls.Add(lit21);

                    CheckBoxList cbl = new CheckBoxList();
                    cbl.RepeatColumns = col;
                    cbl.CssClass = "votecheckboxlist";
                    cbl.RepeatDirection = RepeatDirection.Vertical;
                    cbl.ID = ctrlid;
                    // Static mode makes the rendered client id exactly ctrlid, with no
                    // naming-container prefix.
                    cbl.ClientIDMode = System.Web.UI.ClientIDMode.Static;

                    System.Data.SqlClient.SqlCommand drMy1 = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection cnMy1 = new System.Data.SqlClient.SqlConnection(Helper.GetCon());

                    drMy1.Connection = cnMy1;
                    drMy1.CommandText = "select  itemid,  id, item ,alpha from  survery_options where activeid=" + activeid + " and id=" + id;
                    cnMy1.Open();
                    SqlDataReader dataReader1 = drMy1.ExecuteReader();
                    while (dataReader1.Read())
                    {
                        ListItem item = new ListItem();
                        item.Value = dataReader1["alpha"].ToString();
                        item.Text = dataReader1["alpha"] + "." + dataReader1["item"];
                        cbl.Items.Add(item);
                    }
                    cnMy1.Close();
                    content.Controls.Add(cbl);


                    Literal lit22 = new Literal();
                    lit22.Text = "</td></tr> ";
                    content.Controls.Add(lit22);

                    break;

                case "TextBox":
                case "Date":
                case "MultiTextBox":
                    Literal lit3 = new Literal();
                    // The 【BlankAare】 marker in the subject becomes a span with class line, placed
                    // where the blank sits in the sentence.
                    lit3.Text = "  <tr> <td class=tdLabel colSpan=4>" + idx + "." + subjects.Replace("【BlankAare】","<span class=line></span>") + " (" + points + "分)  <br> ";
                    content.Controls.Add(lit3);

                    TextBox txt1 = new TextBox();
                    txt1.ID = ctrlid;
                    if (types == "MultiTextBox")
                    {
                        txt1.TextMode = TextBoxMode.MultiLine;
                        txt1.CssClass = "votemultitextboxL";
                    }
                    else
                    {
                        txt1.CssClass = "votetextboxL";
                    }


                    content.Controls.Add(txt1);

                    Literal lit33 = new Literal();
                    lit33.Text = "</td></tr> ";
                    content.Controls.Add(lit33);

                    break;

                default:
                    break;


            }

        }

        #endregion

        /// <summary>
        /// Collects one answer string per subject, keyed by control id, serializes the answers and
        /// updates the row recorded in Init. Precondition: Init built a control for every subject,
        /// because each lookup is cast and used without a null check.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            Hashtable ht = new Hashtable();
            string SQL = @"SELECT  
             distinct  
             id,  
            types,  
            subject FROM       
            survery_subjects  
            where activeid=" + activeid;
            DataSet ds = DBHelper.Instance.ExeDataSet(SQL);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                string types = dr["types"].ToString();

                string subjects = dr["subject"].ToString();
                string tableid = dr["id"].ToString();

                string ctrlid = "ctrl" + tableid;
                string key = ctrlid;
                string value = "";
                switch (types)
                {
                    case "TextBox":
                    case "Date":
                    case "MultiTextBox":
                        TextBox txt = (TextBox)content.FindControl(ctrlid);
                        value = txt.Text;
                        break;
                    case "Label":

                        Label lbl = (Label)content.FindControl(ctrlid);
                        // Label rows store their heading text as the value.
                        value = lbl.Text;
                        break;

                    case "CheckBoxList":

                        CheckBoxList cbl = (CheckBoxList)content.FindControl(ctrlid);

                        // Selected letters are joined in list order, so picking B and D stores
                        // "BD", and picking nothing stores an empty string.
                        foreach (ListItem li in cbl.Items)
                        {
                            if (li.Selected)
                            {
                                value += li.Value;
                            }
                        }

                        break;
                    case "RadioButtonList":

                        RadioButtonList rbl = (RadioButtonList)content.FindControl(ctrlid);
                        // At most one item can be selected, so this yields one letter or an empty
                        // string.
                        foreach (ListItem li in rbl.Items)
                        {
                            if (li.Selected)
                            {
                                value += li.Value;
                            }
                        }
                        break;
                    default:

                        break;
                }

                // Hashtable.Add throws if two subject rows produce the same control id.
                ht.Add(key, value);

            }


            // Builds a questions element holding one question element, with qid and qanswer, per
            // subject. Hashtable enumeration order is unspecified, so the elements need not follow
            // subject id order.
            StringBuilder sb = new StringBuilder("<questions>");
            foreach (DictionaryEntry de in ht)
            {
                // Stripping "ctrl" from the key recovers the subject id, e.g. ctrl12 gives 12.
                string qid = de.Key.ToString().Replace("ctrl", "");
                // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so
                // typed text cannot alter the XML structure.
                string qanswer = System.Security.SecurityElement.Escape(de.Value.ToString());
                string xml_Currentelement = "<question><qid>" + qid + "</qid><qanswer>" + qanswer + "</qanswer></question>";
                sb.Append(xml_Currentelement);
            }
            sb.Append("</questions>");






            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());

            cmd.Connection = cn;
            // Updates the row whose id is in hf_newid. uid comes from the profile, while name,
            // department and mobile come from the form boxes. The answers are sent as a typed Xml
            // parameter.
            cmd.CommandText = "update  exam_answer set uid=@uid,username=@username,dept=@dept,mobile=@mobile,answer=@questions where id=@id";
            cmd.Parameters.AddWithValue("id", hf_newid.Value);
            cmd.Parameters.AddWithValue("activeid", int.Parse(activeid));
            cmd.Parameters.AddWithValue("username", truename.Text);
            cmd.Parameters.AddWithValue("dept", dept.Text);
            cmd.Parameters.AddWithValue("staffcode", staffcode.Text);
            cmd.Parameters.AddWithValue("mobile", mobile.Text);
            cmd.Parameters.AddWithValue("uid", ProfileHelper.GetStaffId);
            System.Data.SqlClient.SqlParameter p = new System.Data.SqlClient.SqlParameter("@questions", System.Data.SqlDbType.Xml);
            p.Value = sb.ToString();

            cmd.Parameters.Add(p);
            cn.Open();

            cmd.ExecuteNonQuery();
            cn.Close();


            // The answer row id reaches auto_setscore.aspx through the session key myscore.
            Session["myscore"] = hf_newid.Value;
           Response.Redirect("auto_setscore.aspx");

            Helper.Result(this, "操作成功");
        }
    }
}
