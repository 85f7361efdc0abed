/*
 * Exam-taking page that builds its question form at run time and stores one submission as XML.
 * Page_Init reads the activity id, loads its survery_defineactive row and checks start time, end
 * time and attempt count. When all checks pass, it adds one control per survery_subjects row
 * through AddSingleLine. Page_Load then fills the candidate's name, department and user name from
 * exam_paper_users on first load. Button1_Click finds each question's control by its ctrl-plus-id
 * ID, builds a questions XML document, inserts it into exam_answer and hands the new row's
 * identity to auto_setscore.aspx through the session.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace helpdesk.helpdesk
{
    public partial class Pages : System.Web.UI.Page
    {

        /// <summary>
        /// Set in Page_Init, so it is already known when Page_Load and Button1_Click run; stays 0
        /// when the query string has no activeid.
        /// </summary>
        public int activeid = 0;
        /// <summary>
        /// End of the allowed time as a yyyy-MM-dd HH:mm:ss string, the current time plus the
        /// activity's during minutes, e.g. 10:00 plus 90 gives 11:30.
        /// </summary>
        public string during = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filled only on the first request, so values the candidate typed are not overwritten
            // on postback.
            if (!this.Page.IsPostBack)
            {
                string SQL = " select * from exam_paper_users where sid=" + activeid + " and uid=" + ProfileHelper.GetStaffId;
              

                
                DataTable dt = DBHelper.Instance.ExeDataSet(SQL).Tables[0];
               
                if (dt.Rows.Count>0)
                {
                    
                    truename.Text = dt.Rows[0]["displayname"].ToString();
                    dept.Text = dt.Rows[0]["dept"].ToString();
                    username.Text =dt.Rows[0]["username"].ToString();
                   
                   
                }


            }
        }
        /// <summary>
        /// Controls are built in Init, before posted values are restored, so the answers typed into
        /// them are there when Button1_Click looks them up by ID.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (Request.QueryString["activeid"] != null)
            {
                // int.Parse throws on a non-numeric activeid.
                activeid = int.Parse(Request.QueryString["activeid"]);
            }

            string sql = @" select * from survery_defineactive where id=" + activeid;
            
            SqlDataReader dataReader =   DBHelper.Instance.ExeDataReader(sql);

            // Read is called before HasRows is checked; with no row the button is disabled and no
            // questions are built.
            dataReader.Read();

            if (!dataReader.HasRows)
            {
                dataReader.Close();
                Button1.Enabled = false;
                
            }
            else
            {


                lbl_title.Text = dataReader["title"].ToString();
                this.Header.Title = dataReader["title"].ToString();

                //对开始时间和结束时间的有效性作出判断
                DateTime begintime = DateTime.Parse(dataReader["begintime"].ToString());

                DateTime endtime = DateTime.Parse(dataReader["endtime"].ToString());

                int times = int.Parse(dataReader["times"].ToString());

                //记忆持续时间
                during = DateTime.Now.AddMinutes(int.Parse(dataReader["during"].ToString())).ToString("yyyy-MM-dd HH:mm:ss");

                dataReader.Close();

                // Any value in Session["isview"] marks a preview, in which the time and attempt
                // checks below do not block the page.
                bool isview = Session["isview"]==null?false:true;

                // A time equal to 1900-1-1 is treated as no limit, so that check is skipped.
                if (begintime != DateTime.Parse("1900-1-1"))
                {
                    if (begintime > DateTime.Now)
                    {
                        if (!isview)
                        {
                            Button1.Enabled = false;
                            Helper.Result(this.Page, "投票还未开始");
                            Button1.Text = "考试还未开始";
                            // Returning here, and at the two similar returns below, skips building
                            // the questions, so the content panel stays empty.
                            return;

                        }
                    
                    }
                }

                if (endtime != DateTime.Parse("1900-1-1"))
                {
                    if (endtime < DateTime.Now)
                    {
                        if (!isview)
                        {
                            Button1.Enabled = false;
                            Button1.Text = "考试已经结束";
                            Helper.Result(this.Page, "投票已经结束");
                            return;

                        
                        }
                    }
                }

                // A times value of 0 or less means no limit; otherwise earlier exam_answer rows by
                // this user for this activity are counted, e.g. times 1 with one earlier answer
                // blocks another attempt.
                if (times > 0)
                {
                    int counts = int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from exam_answer where uid=" + ProfileHelper.GetStaffId + " and activeid=" + activeid).ToString());

                    if (counts >= times)
                    {
                        if (!isview)
                        {
                            Button1.Enabled = false;
                            Button1.Text = "您已经参加过考试";
                            Helper.Result(this.Page, "您已经参加过考试");
                            return;

                        
                        }
                    }
                }


                // Ordering by id fixes both the display order and the question numbering.
                string SQL = @" select  distinct      id,  col,    types,       subject , points"
                             + " from  survery_subjects where activeid=" + activeid + " order by id asc ";

                DataSet ds = DBHelper.Instance.ExeDataSet(SQL);


                int idx = 0;

                int rowscount = ds.Tables[0].Rows.Count;

                for (int i = 0; i < rowscount; i++)
                {

                    //显示题目

                    DataRow dr = ds.Tables[0].Rows[i];

                    string types = dr["types"].ToString();

                    // Label rows are section text, not questions, so they do not advance the
                    // number: Label, TextBox, Label, RadioButtonList are numbered -, 1, -, 2.
                    if (types != "Label")
                    {
                        idx++;
                    }


                    int col = int.Parse(dr["col"].ToString());
                    string subjects = dr["subject"].ToString();
                    string id = dr["id"].ToString();
                    // The ctrl prefix plus the subject id is the control ID that Button1_Click
                    // looks up again.
                    string ctrlid = "ctrl" + id;
                    string points = dr["points"].ToString();
                    this.AddSingleLine(id, types, subjects, ctrlid, col, points, idx);


                }



            }
         
        
        }



        /// <summary>
        /// Appends one table row of HTML literals plus an input control to the content panel,
        /// choosing the control by types. Label gives a Label; RadioButtonList and CheckBoxList are
        /// filled from survery_options; TextBox, Date and MultiTextBox give a TextBox, multi-line
        /// only for MultiTextBox. Any other types value adds nothing.
        /// </summary>
        public void AddSingleLine(string id, string types, string subjects, string ctrlid, int col, string points, int idx)
        {

            switch (types)
            {
                #region 添加标签作为label
                case "Label":
                    {
                        Literal l0 = new Literal();
                        l0.Text = "  <tr > <td class='tdLabel'   colSpan=4><div class='qtitle lbl'> ";
                        this.content.Controls.Add(l0);

                        Label lbl = new Label();
                        lbl.ID = ctrlid;
                        lbl.Text = subjects;
                        lbl.CssClass = "votelabel qtitle";
                        this.content.Controls.Add(lbl);
                        Literal l1 = new Literal();
                        l1.Text = "</div> </td></tr> ";
                        this.content.Controls.Add(l1);

                        return;
                    }



                #endregion

                #region 添加单选按钮组

                case "RadioButtonList":
                    {
                        Literal lt = new Literal();
                        lt.Text = "  <tr> <td class=tdLabel colSpan=4><div class='qtitle rbl'>" + idx + "." + subjects + " (" + points + "分) </div> ";
                        this.content.Controls.Add(lt);


                        RadioButtonList cb = new RadioButtonList();
                        cb.ID = ctrlid;
                        cb.RepeatColumns = 1;
                        // RepeatColumns ends up as col, the subject's column count, with options
                        // running vertically across that many columns.
                        cb.RepeatColumns = col;
                        cb.CssClass = "voteradiobuttonlist";

                        cb.RepeatDirection = System.Web.UI.WebControls.RepeatDirection.Vertical;
                        SqlCommand GetDataCmd = new SqlCommand();
                        SqlConnection GetDataCn = new SqlConnection(Helper.GetCon());
                        GetDataCmd.Connection = GetDataCn;
                        GetDataCmd.CommandText = "select  itemid,  id, item,alpha from  survery_options where activeid=" + activeid + " and id=" + id;
                        GetDataCn.Open();
                        SqlDataReader dr = GetDataCmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ListItem li = new ListItem();
                            // The alpha letter is the submitted value, so a chosen answer is
                            // recorded as its letter, not its text.
                            li.Value = dr["alpha"].ToString();
                            li.Text = dr["alpha"] + "、" + dr["item"];
                            cb.Items.Add(li);
                        }
                        GetDataCn.Close();
                        this.content.Controls.Add(cb);

                        Literal lt1 = new Literal();
                        lt1.Text = "   </td></tr> ";
                        this.content.Controls.Add(lt1);

                        break;
                    }
                #endregion

                #region 添加复选框组


                case "CheckBoxList":
                    {
                        Literal l2 = new Literal();
                        l2.Text = "  <tr> <td class=tdLabel colSpan=4><div class='qtitle cbl'>" + idx + "." + subjects + " (" + points + "分) </div> ";
                        this.content.Controls.Add(l2);

                        #region 单选多选

                        CheckBoxList cbl = new CheckBoxList();
                        cbl.RepeatColumns = col;
                        cbl.CssClass = "votecheckboxlist";
                        //设置复选按钮显示方式
                        cbl.RepeatDirection = System.Web.UI.WebControls.RepeatDirection.Vertical;
                        cbl.ID = ctrlid;
                        // Static mode makes the rendered id exactly ctrlid, without
                        // naming-container prefixes.
                        cbl.ClientIDMode = ClientIDMode.Static;
                        SqlCommand GetDataCmd = new SqlCommand();
                        SqlConnection GetDataCn = new SqlConnection(Helper.GetCon());
                        GetDataCmd.Connection = GetDataCn;
                        GetDataCmd.CommandText = "select  itemid,  id, item ,alpha from  survery_options where activeid=" + activeid + " and id=" + id;
                        GetDataCn.Open();
                        SqlDataReader dr = GetDataCmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ListItem li = new ListItem();
                            li.Value = dr["alpha"].ToString();
                            li.Text = dr["alpha"] + "、" + dr["item"];
                            cbl.Items.Add(li);
                        }
                        GetDataCn.Close();
                        this.content.Controls.Add(cbl);

                        #endregion

                        Literal l3 = new Literal();
                        l3.Text = "</td></tr> ";
                        this.content.Controls.Add(l3);
                        break;
                    }
                #endregion
                #region 添加文本框


                case "TextBox":
                case "Date":
                case "MultiTextBox":
                    {
                        Literal l4 = new Literal();
                        // Each 【BlankArea】 marker in the subject is rendered as an empty span with
                        // class line, showing where the blank is.
                        l4.Text = "  <tr> <td class=tdLabel colSpan=4><div class='qtitle txt'>" + idx + "." + subjects.Replace("【BlankArea】", "<span class=line></span>") + " (" + points + "分) </div> ";
                        this.content.Controls.Add(l4);

                        TextBox txt = new TextBox();
                        txt.ID = ctrlid;
                        if (types == "MultiTextBox")
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.CssClass = "votemultitextboxL";
                        }
                        else
                        {
                            txt.CssClass = "votetextboxL";
                        }

                        this.content.Controls.Add(txt);

                        Literal l5 = new Literal();
                        l5.Text = "</td></tr> ";
                        this.content.Controls.Add(l5);

                        break;
                    }
                #endregion

                default:
                    break;

            }





        }


        /// <summary>
        /// Questions are reloaded from the database; for the four handled types the control built
        /// by AddSingleLine must exist under the same ID, or the cast result is null and reading it
        /// throws.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {


            // Keys are control IDs; Hashtable.Add throws on a repeated key, so the query must
            // return each subject id once.
            Hashtable ht = new Hashtable();


            //首先获取所有的问题
            string s = @"SELECT  
             distinct  
             id,  
            types,  
            subject FROM       
            survery_subjects  
            where activeid=" + activeid;

            DataSet ds = DBHelper.Instance.ExeDataSet(s);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                string types = dr["types"].ToString();
                string subject = dr["subject"].ToString();
                string s_id = dr["id"].ToString();
                string s_ctrlid = "ctrl" + s_id;

                //根据类型
                string key = s_ctrlid;
                string value = "";
                switch (types)
                {
                    case "TextBox":
                    case "Date":
                    case "MultiTextBox":
                        {
                            TextBox tb = this.content.FindControl(s_ctrlid) as TextBox;
                            value = tb.Text;
                            break;
                        }

                    // Label text is stored as an answer too, so section headings also appear in
                    // the XML.
                    case "Label":
                        {
                            Label l0 = this.content.FindControl(s_ctrlid) as Label;
                            value = l0.Text;
                            break;
                        }


                    case "CheckBoxList":
                        {
                            CheckBoxList cbl = this.content.FindControl(s_ctrlid) as CheckBoxList;
                            foreach (ListItem li in cbl.Items)
                            {
                                if (li.Selected)
                                {
                                    // Selected letters are joined without a separator, e.g.
                                    // choosing A and C stores AC.
                                    value += li.Value;
                                }
                            }
                            break;
                        }

                    case "RadioButtonList":
                        {
                            // At most one item can be selected, so the value is a single letter or
                            // empty.
                            RadioButtonList rbl = this.content.FindControl(s_ctrlid) as RadioButtonList;

                            foreach (ListItem li in rbl.Items)
                            {

                                if (li.Selected)
                                {

                                    value += li.Value;

                                }
                            }

                            break;
                        }

                }

                ht.Add(key, value);

            }


            //开始拼接
            StringBuilder sb = new StringBuilder("<questions>");

            // Hashtable enumeration order is unspecified, so questions in the XML are not
            // necessarily in id order.
            foreach (DictionaryEntry d in ht)
            {
                // Removing ctrl gives back the subject id, e.g. ctrl42 gives 42.
                string q_id = d.Key.ToString().Replace("ctrl", "");
                // Escape replaces XML special characters such as < and &, so free text cannot
                // break the document structure.
                string q_answer = System.Security.SecurityElement.Escape(d.Value.ToString());
                string xml = "<question><qid>" + q_id + "</qid><qanswer>" + q_answer + "</qanswer></question>";
                sb.Append(xml);

            }

            sb.Append("</questions>");
            //问卷提交人登记
            SqlCommand InsertCmd = new SqlCommand();

            SqlConnection InsertCn = new SqlConnection(Helper.GetCon());

            InsertCmd.Connection = InsertCn;
            // SCOPE_IDENTITY returns the id of the exam_answer row just inserted, which
            // ExecuteScalar reads back.
            InsertCmd.CommandText = "insert into exam_answer(uid,activeid,username,displayname,dept,mobile,answer) values (@uid,@activeid,@username, @truename, @dept,@mobile,@questions); select SCOPE_IDENTITY()";

            InsertCmd.Parameters.AddWithValue("activeid", activeid);
            InsertCmd.Parameters.AddWithValue("username", username.Text);
            InsertCmd.Parameters.AddWithValue("dept", dept.Text);
            InsertCmd.Parameters.AddWithValue("truename", truename.Text);
            InsertCmd.Parameters.AddWithValue("mobile", mobile.Text);
            InsertCmd.Parameters.AddWithValue("uid", ProfileHelper.GetStaffId);

            // Typing the parameter as Xml makes SQL Server parse the string, so malformed XML
            // fails the insert.
            SqlParameter insertparameter_xml = new SqlParameter("@questions", System.Data.SqlDbType.Xml);
            insertparameter_xml.Value = sb.ToString();
            InsertCmd.Parameters.Add(insertparameter_xml);

            InsertCn.Open();
            object o = InsertCmd.ExecuteScalar();
            InsertCn.Close();

            // The new answer id reaches auto_setscore.aspx through the session, since the redirect
            // below carries no query string.
            Session["myscore"] = o;

            Response.Redirect("auto_setscore.aspx");

        }
    }
}
