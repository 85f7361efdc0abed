using System.Data;
using System.Data.SqlClient;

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

    static DataSet DataSet(string sql, int uid)
    {
        return DBHelper.Instance.ExeDataSet(sql, new SqlParameter[] { new SqlParameter("@uid", uid) });
    }
}
