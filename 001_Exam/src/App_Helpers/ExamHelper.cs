using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// A student's exams: the published papers still open to them, and the ones they handed in.
/// </summary>
public class ExamHelper
{
    /// <summary>Published papers the user is a candidate of, while attempts are left (times 0 = no limit).</summary>
    public static DataTable GetWaitingExam(int uid)
    {
        return DataSet("select exam_paper.id, exam_paper.title, exam_paper.times, exam_paper.during, exam_paper.adddate from exam_paper inner join exam_paper_users on exam_paper_users.sid=exam_paper.id where exam_paper_users.uid=@uid and exam_paper.ispublish=1 and (exam_paper.times=0 or exam_paper.times>(select count(*) from exam_answer where exam_answer.uid=@uid and exam_answer.activeid=exam_paper.id)) order by exam_paper.id desc", uid).Tables[0];
    }

    /// <summary>The attempts the user handed in, newest first.</summary>
    public static DataSet GetExamed(int uid)
    {
        return DataSet("select id, activeid, papername, adddate, score1, score2, score1+score2 as score, scorename, ispy from exam_answer where uid=@uid and answer is not null order by id desc", uid);
    }

    /// <summary>Keeps the paper's questions, in their order, in the cache under exam_&lt;sid&gt; after the paper changed.</summary>
    public static void SaveExam(int sid)
    {
        DataSet ds = DBHelper.Instance.ExeDataSet("select exam_paper_tid.id, exam_paper_tid.tid, exam_paper_tid.points, math_question_lists.* from exam_paper_tid inner join math_question_lists on math_question_lists.id=exam_paper_tid.tid where exam_paper_tid.sid=@sid order by exam_paper_tid.orderid",
            new SqlParameter[] { new SqlParameter("@sid", sid) });
        HttpRuntime.Cache.Insert("exam_" + sid, ds);
    }

    static DataSet DataSet(string sql, int uid)
    {
        return DBHelper.Instance.ExeDataSet(sql, new SqlParameter[] { new SqlParameter("@uid", uid) });
    }
}
