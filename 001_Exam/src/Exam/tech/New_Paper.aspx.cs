/*
 * Creates or edits an exam_paper row. Page_Load fills the category list from
 * app_data/paper_cat.txt. When activeid is present, it loads that paper into the form and relabels
 * the button; otherwise it proposes a one-month date range. The click handler builds one parameter
 * set and either inserts a new paper and redirects to Paper_Add_Question.aspx with the new id, or
 * updates the existing paper.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
namespace exam.tech
{
    public class New_paper : System.Web.UI.Page
    {
        protected TextBox title;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txt_startdate;
        protected TextBox txt_enddate;
        protected TextBox txt_during;
        protected TextBox txt_times;
        protected DropDownList ddl_catname;
        protected DropDownList ddl_isdaluan;
        protected Button LinkButton1;

        /// <summary>
        /// Zero means a new paper; any other value is the id being edited. It is set on every
        /// request, postbacks included, so the click handler sees it.
        /// </summary>
        public int paperid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The check uses activeId and the read uses activeid; QueryString lookups ignore case,
            // so both name the same key.
            if (Request.QueryString["activeId"]!= null)
            {
                this.paperid = int.Parse(Request.QueryString["activeid"]);
            }
            // Filled only on the first load. View state keeps the items on postback, and adding
            // them again would duplicate them.
            if (!this.Page.IsPostBack)
            {
                // Resolves to ~/app_data/paper_cat.txt; each line becomes one item whose text and
                // value are the same.
                string file = "~/app_data/$$.txt";
                string f = file.Replace("$$", "paper_cat");
                string[] arrcat = System.IO.File.ReadAllLines(Server.MapPath(f));
                foreach (string s in arrcat)
                {
                    ddl_catname.Items.Add(s);
                }
            }
            if (this.paperid != 0)
            {
                if (!this.Page.IsPostBack)
                {
                    LinkButton1.Text = "更新";

                    System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(" select * from exam_paper where id=" + paperid.ToString());
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        var paper = ds.Tables[0].Rows[0];
                        this.title.Text = paper["title"].ToString();
                        DateTime begintime = DateTime.Parse(paper["begintime"].ToString());
                        DateTime endtime = DateTime.Parse(paper["endtime"].ToString());
                        // Year 1900 is what the click handler stores when a date box is left
                        // empty, so such papers show empty date boxes.
                        if (begintime.Year != 1900)
                        {
                            this.txt_startdate.Text = begintime.ToString("yyyy-MM-dd");
                            this.txt_enddate.Text = endtime.ToString("yyyy-MM-dd");
                        }
                        this.txt_times.Text = paper["times"].ToString();
                        this.txt_during.Text = paper["during"].ToString();

                        // FindByValue returns null when the stored value is not in the list; the
                        // empty catch then leaves the default selection.
                        try
                        {
                            this.ddl_catname.Items.FindByValue(paper["catname"].ToString()).Selected = true;
                        }
                        catch { }
                        try
                        {
                            this.ddl_isdaluan.Items.FindByValue(paper["isdaluan"].ToString()).Selected = true;
                        }
                        catch { }

                    }
                }
            }
            else
            {
                if (!this.Page.IsPostBack)
                {
                    // New papers default to today through one month later; AddMonths clamps to
                    // month end, so the 31st before a shorter month maps to that month's last day.
                    this.txt_startdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    this.txt_enddate.Text = DateTime.Now.AddMonths(1).ToString("yyyy-MM-dd");
                }
            }

        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // 1900-1-1 stands for an empty date box, and the load handler checks for that year.
            DateTime startdate = DateTime.Parse("1900-1-1");
            DateTime enddate = DateTime.Parse("1900-1-1");
            if (this.txt_startdate.Text != "")
            {
                startdate = DateTime.Parse(this.txt_startdate.Text);
            }
            if (this.txt_enddate.Text != "")
            {
                enddate = DateTime.Parse(this.txt_enddate.Text);
            }
            // An end before the start is raised to the start, so endtime is never earlier than
            // begintime.
            if (startdate > enddate)
                enddate = startdate;

            // Both boxes must hold integers; empty or non-numeric text throws here, before
            // anything is written.
            int during = int.Parse(this.txt_during.Text);
            int times = int.Parse(this.txt_times.Text);

            SqlParameter[] p ={
                                  new SqlParameter("@title",this.title.Text),
                                  new SqlParameter("@uid",UserHelper.GetUserId),
                                   new SqlParameter("@username",UserHelper.GetUserName),
                                      new SqlParameter("@begintime",startdate),
                                   new SqlParameter("@endtime",enddate),
                                   new SqlParameter("@during",during),
                                   new SqlParameter("@times",times),
                                                 new SqlParameter("@isdaluan",ddl_isdaluan.SelectedItem.Value),
                                   new SqlParameter("@catname",ddl_catname.SelectedItem.Value)
                              };

            // @uid and @username appear only in the insert text, so an update leaves the paper's
            // owner as it was.
            if (paperid == 0)
            {
                string sql = @" insert into exam_paper(title,uid,username,begintime,endtime,during,times,isdaluan,catname)
          values(@title,@uid,@username,@begintime,@endtime,@during,@times,@isdaluan,@catname)   select SCOPE_IDENTITY()  ";
                
               // The insert and SCOPE_IDENTITY share one batch, so the returned id is this
               // paper's, and the redirect hands it to the question editor.
               string new_papaerid=DBHelper.Instance.ExeScalar(sql,p).ToString();
                Response.Redirect("Paper_Add_Question.aspx?activeid="+new_papaerid);
            }
            else
            {
                string sql=" update  exam_paper set  title=@title, begintime=@begintime, endtime=@endtime, during=@during, times=@times, isdaluan=@isdaluan, catname=@catname  where  id=" + paperid.ToString();
               
                DBHelper.Instance.ExeNonquery(sql,p);


                Helper.Result(this, "更新成功");
            }
        }
    }
}
