/*
 * Prepares the form for adding or editing a question in math_question_lists. Every request refills
 * the type, year, source, difficulty, province and grade lists, drawing on app_data text files,
 * the last ten years and the users_dept table. With no id query value, the form starts in add mode
 * and restores the user's last choices from a per-user cache file. With an id, it loads that
 * question's fields, options and text, and renders its categories as removable buttons.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
namespace exam.tech
{
    public partial class Ques_New : System.Web.UI.Page
    {
        /// <summary>
        /// Ends as "0" in add mode or as the query id in edit mode; the markup reads it.
        /// </summary>
        public string id = "0";
        /// <summary>
        /// Holds the question's guid column in edit mode and stays empty when adding.
        /// </summary>
        public string _guid = "";
        /// <summary>
        /// Starts at "4" and takes the question's col value when editing.
        /// </summary>
        public string _v = "4";
        /// <summary>
        /// Selects the cz variants of the source, difficulty and province files.
        /// </summary>
        public string area = "";
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            area = "cz";
            id = Request.QueryString["id"];
            // Users who are not logged in still get the form, but a startup script shows a login
            // prompt.
            if (UserHelper.GetUserId <= 0)
            {
                this.Page.RegisterStartupScript("nook", "<script>layer.msg('请登录后添加试题');</script>");
            }
            string template = "~/app_data/$$.txt";
            string path = template.Replace("$$", "qtype");
            string[] datasource = File.ReadAllLines(Server.MapPath(path));
            // Each line becomes one item whose text and value are both that line.
            foreach (string line in datasource)
            {
                ddl_qtype.Items.Add(line);
            }

            // Offers the current year and the nine before it, newest first: ten items in all.
            int ncurent = DateTime.Now.Year;
            for (int i = 0; i < 10; i++)
            {
                ddl_year.Items.Add((ncurent - i).ToString());
            }

            path = template.Replace("$$", "source_" + area);
            datasource = File.ReadAllLines(Server.MapPath(path));
            foreach (string line in datasource)
            {
                ddl_source.Items.Add(line);
            }

            path = template.Replace("$$", "hard_" + area);
            datasource = File.ReadAllLines(Server.MapPath(path));
            foreach (string line in datasource)
            {
                ddl_hard.Items.Add(line);
            }

            path = template.Replace("$$", "province_" + area);
            datasource = File.ReadAllLines(Server.MapPath(path));
            foreach (string line in datasource)
            {
                ddl_province.Items.Add(line);
            }
            
            DataSet ds = DBHelper.Instance.ExeDataSet("select catname from users_dept");

            // The empty first item lets the grade be left unset.
            ddl_grade.Items.Add("");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ddl_grade.Items.Add(dr["catname"].ToString());
            }

            // An empty or missing id means add mode.
            if (string.IsNullOrEmpty(id))//添加
            {
                if (uid > 0)
                {
                    // The cache file holds one value per line in a fixed order: type, column,
                    // score, year, source, difficulty, province, grade, paper name and tags. That
                    // order maps lines[0] through lines[9] to those fields. Selections sit in try
                    // blocks, while the three text fields are read directly.
                    string f = Server.MapPath("~/temp/my_cache_" + uid.ToString() + ".txt");
                    if (File.Exists(f))
                    {
                        string[] lines = File.ReadAllLines(f);
                        try
                        {
                            // FindByValue returns null for an unknown value; the exception is
                            // caught and the default selection stays.
                            ddl_qtype.Items.FindByValue(lines[0]).Selected = true;
                        }
                        catch { }

                        try
                        {
                            ddl_col.Items.FindByValue(lines[1]).Selected = true;
                        }
                        catch { }

                        txt_score.Text = lines[2];

                        try
                        {
                            ddl_year.Items.FindByValue(lines[3]).Selected = true;
                        }
                        catch { }
                        try
                        {
                            ddl_source.Items.FindByValue(lines[4]).Selected = true;
                        }
                        catch { }
                        try
                        {
                            ddl_hard.Items.FindByValue(lines[5]).Selected = true;
                        }
                        catch { }

                        try
                        {
                            ddl_province.Items.FindByValue(lines[6]).Selected = true;
                        }
                        catch { }
                        try
                        {
                            ddl_grade.Items.FindByValue(lines[7]).Selected = true;
                        }
                        catch { }

                        txt_papername.Text = lines[8];
                        txt_tags.Text = lines[9];
                    }
                }
                // id becomes "0" for the markup only after the cache lookup, which needed uid
                // rather than id.
                id = "0";
                ph_add.Visible = true;
                ph_edit.Visible = false;
                // This runs after the cache restore, so it replaces any column value selected from
                // lines[1] with the second item.
                ddl_col.SelectedIndex = 1;
            }
            else
            {
                ph_add.Visible = false;
                ph_edit.Visible = true;

                // Parsing id as int makes it numeric in the SQL text. Rows[0] throws when no
                // question has that id.
                string sql = "select * from math_question_lists where id=" + int.Parse(id);
                DataSet ds2 = DBHelper.Instance.ExeDataSet(sql);
                DataRow dr2 = ds2.Tables[0].Rows[0];

                txt_papername.Text = dr2["papername"].ToString();
                _guid = dr2["guid"].ToString();

                try
                {
                    // The type is matched by text, while the other lists are matched by value. For
                    // items added from plain strings, text and value are the same.
                    ddl_qtype.Items.FindByText(dr2["typesname"].ToString()).Selected = true;
                }
                catch { }

                try
                {
                    // _v takes the stored col before the lookup, so it keeps that value even when
                    // no list item matches.
                    _v = dr2["col"].ToString();
                    ddl_col.Items.FindByValue(dr2["col"].ToString()).Selected = true;
                }
                catch { }

                try
                {
                    ddl_year.Items.FindByValue(dr2["year"].ToString()).Selected = true;
                }
                catch { }
                try
                {
                    ddl_source.Items.FindByValue(dr2["source"].ToString()).Selected = true;
                }
                catch { }
                try
                {
                    ddl_province.Items.FindByValue(dr2["province"].ToString()).Selected = true;
                }
                catch { }
                try
                {
                    ddl_grade.Items.FindByValue(dr2["grade"].ToString()).Selected = true;
                }
                catch { }
                txt_score.Text = dr2["score"].ToString();
                txt_videoname.Text = dr2["videoname"].ToString();
                txt_videopath.Text = dr2["videopath"].ToString();
                txt_tags.Text = dr2["tags"].ToString();

                try
                {
                    ddl_hard.Items.FindByValue(dr2["hard"].ToString()).Selected = true;
                }
                catch { }
                ddl_col.Items.FindByValue(dr2["col"].ToString()).Selected = true;

                // Turns stored &lt; and &gt; back into angle brackets so the editors show the
                // original markup; other entities are left as stored.
                txt_option1.Value = dr2["opta"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_option2.Value = dr2["optb"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_option3.Value = dr2["optc"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_option4.Value = dr2["optd"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_option5.Value = dr2["opte"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_option6.Value = dr2["optf"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_question.Value = dr2["question"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_answer.Value = dr2["answer"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");
                txt_analyse.Value = dr2["analyse"].ToString().Replace("&lt;", "<").Replace("&gt;", ">");

                // Gets each category linked to the question, with its name from the category
                // table.
                string sql2 = @"
select math_question_cat.catid,category.catname  from math_question_cat
inner join category
on math_question_cat.catid = category.id where mathid=" + int.Parse(id);

                DataSet ds3 = DBHelper.Instance.ExeDataSet(sql2);
                lt_cat.Text = "";
                foreach (DataRow dr3 in ds3.Tables[0].Rows)
                {
                    // Each category becomes a button carrying its catid in data-catid and calling
                    // del2 on click, so client script can remove it; the text is rebuilt from
                    // empty on each load.
                    lt_cat.Text += "<a href=### data-catid=" + dr3["catid"] + "  onclick=del2(this) class='catid layui-btn layui-btn-sm'>" + dr3["catname"] + " (x)</a >";
                }
            }
        }
    }
}
