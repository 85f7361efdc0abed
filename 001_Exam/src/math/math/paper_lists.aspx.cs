/*
 * Lists exam papers and, when the t request value names an action, changes them. The actions
 * toggle ispublish or isdaluan (each followed by ExamHelper.SaveExam), delete a paper, copy a
 * paper with its question links, or remove a user from a paper. The list comes from
 * SqlDataSource1, whose Selected event sets lbl_total, and GetStat renders each paper's status
 * badge.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace math.math
{
    public class Paper_Lists : System.Web.UI.Page
    {
        protected TextBox txt_papername;
        protected TextBox txt_username;
        protected Button btn_search;
        protected Label lbl_total;
        protected ListView lv_lists;
        protected DataPager DataPager1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string t = Request["t"];
            if (t == "setispublish")
            {
                SqlParameter[] pp ={
                                      new SqlParameter("@ispublish",Request["ispublish"]),
                                      new SqlParameter("@id",Request["id"])
                                  };
                DBHelper.Instance.ExeNonquery(" update exam_paper set ispublish=@ispublish where id=@id", pp);
                // id is parsed as an int only for SaveExam, so a non-numeric id throws after the
                // update has already run.
                ExamHelper.SaveExam(int.Parse(Request["id"]));
                // Ending the response keeps the list from rendering for these action requests.
                Response.End();
            }
            if (t == "daluan")
            {
                SqlParameter[] pd ={
                                      new SqlParameter("@isdaluan",Request["isdaluan"]),
                                      new SqlParameter("@id",Request["id"])
                                  };
                DBHelper.Instance.ExeNonquery(" update exam_paper set isdaluan=@isdaluan where id=@id", pd);
                ExamHelper.SaveExam(int.Parse(Request["id"]));
                Response.End();
            }
            if (t == "del")
            {
                // This statement deletes only the exam_paper row; it does not touch
                // exam_paper_tid.
                string sql = "  delete from exam_paper  where id=@id";
                DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@id", Request["activeid"]) });
                Response.End();
            }
            // Unlike the other actions, copying does not end the response, so the list renders
            // afterwards.
            if (t == "fz")
            {
                string ids = Request["activeid"];

                int uid = UserHelper.GetUserId;
                string name = UserHelper.GetUserName;
                // The copy belongs to the current user and is published with ispublish 1. It keeps
                // title, dates, during and times, but not isdaluan or catname.
                string sql = "insert into exam_paper (title,adddate,uid,username,begintime,endtime,during,ispublish,times) " +
                            " select title, GETDATE(),@uid,@username, begintime,endtime,during, 1 ,times  from exam_paper where id=@id ; select  SCOPE_IDENTITY() " +
                            "";
                SqlParameter[] pf ={
                                      new SqlParameter("@uid",uid),
                                      new SqlParameter("@username",name),
                                      new SqlParameter("@id",ids)
                                  };
                //把试卷复制到新试卷
                string newid = DBHelper.Instance.ExeScalar(sql, pf) + "";

                // newid is the identity returned by the copy insert. Each question link of the
                // source paper is copied under it with the same orderid and points.
                sql = "insert into exam_paper_tid ( sid,tid,orderid,points)  select " + newid + ", tid, orderid,points   from exam_paper_tid where sid=@sid";
                DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@sid", ids) });
            }
            if (t == "del_user")
            {
                string sql = "delete from exam_paper_users where uid=@uid and sid=@sid";
                string uid = Request["uid"];
                string sid = Request["sid"];
                SqlParameter[] p ={
                                      new SqlParameter("@sid",sid),
                                      new SqlParameter("@uid",uid)
                                  };
                    DBHelper.Instance.ExeNonquery(sql, p);

            }

        }
        /// <summary>
        /// Today's date at midnight, taken once per page instance, so every row is compared with
        /// the same moment.
        /// </summary>
        DateTime now = System.DateTime.Today;
        /// <summary>
        /// Any ispublish other than "1" gives the grey enable prompt whatever the dates. Otherwise
        /// begin and end are compared with today at midnight: with begin on the 1st and end on the
        /// 10th, the 10th is in progress, the 11th is ended, and any day before the 1st is not
        /// started.
        /// </summary>
        public string GetStat(object ispublish, object begin, object end)
        {
            if (ispublish.ToString() == "1")
            {

                DateTime begintime = DateTime.Parse(begin.ToString());
                DateTime endtime = DateTime.Parse(end.ToString());
                if (begintime <= now && now <= endtime)
                {
                    return "<span class='layui-btn layui-btn-xs  sred'>进行中</span>";
                }
                else if (now > endtime)
                {
                    return "<span class='layui-btn layui-btn-xs  sblack'>已结束</span>";
                }
                else
                {
                    return "<span class='layui-btn layui-btn-xs  sgreen'>未开始</span>";
                }
            }
            else
            {
                return "<span class='layui-btn layui-btn-xs  sgray'>请启用</span>";
            }
        }
        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {

            // The AffectedRows reported for the data source's select is shown as the total.
            lbl_total.Text = e.AffectedRows.ToString();
        }
    }
}
