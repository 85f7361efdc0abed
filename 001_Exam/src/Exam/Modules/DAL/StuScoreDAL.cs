/*
 * Stores and scores each student's per-question answers for an exam in the stuScore table.
 * insertALLStuScoreInfo creates one row per question with an empty answer, the update methods
 * later write the answer by score_id, and AutoScore compares stored answers with reference answers
 * and writes each question's paper score or zero. Read methods build an optional WHERE tail plus
 * matching SqlParameters and hand both to the private SQL helpers, which append the tail to fixed
 * SELECT text. Every query runs on a connection from the conn_Default app setting through
 * SqlHelper, and no state is kept between calls apart from the three helper DAL objects.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;

namespace Exam.Modules.DAL
{
	public class StuScoreDAL
	{
        /// <summary>
        /// Supplies reference answers (GetAnswer), an exam's paper id and the list of exams built
        /// on a paper.
        /// </summary>
        private AdminExamDAL adDAL=new AdminExamDAL();
        /// <summary>
        /// Gives the score that a paper assigns to one of its questions, used when an answer
        /// matches.
        /// </summary>
        private PaperQuestionDAL pqDAL = new PaperQuestionDAL();
        /// <summary>
        /// Filters question ids by type for the unanswered-question count.
        /// </summary>
        private QuestionDAL qDAL = new QuestionDAL();
		public StuScoreDAL()
		{
			
		}
        /// <summary>
        /// 为每位考生添加所有题目
        /// </summary>
        /// <param name="PQlist"></param>
        public void insertALLStuScoreInfo(ArrayList PQlist,string ExamID, string PersonId)
        {
            // PQlist must hold QuestionInfo objects, or the cast throws. Answer is left null,
            // which CreateParameter turns into an empty string, so each new row starts unanswered
            // with DATALENGTH 0. Each row is inserted by its own command, so an exception partway
            // leaves the earlier rows in place.
            for (int i = 0; i < PQlist.Count; i++)
            {
                StuScoreInfo StuSinfo = new StuScoreInfo();
                QuestionInfo QInfo = (QuestionInfo)PQlist[i];
                StuSinfo.Question_Id = QInfo.Question_Id.ToString();
                StuSinfo.Exam_id = ExamID;
                StuSinfo.Person_Id = PersonId;
                insertStuScoreInfo(StuSinfo);
            }
        }

        /// <summary>
        /// 增加学生成绩
        /// </summary>
        /// <param name="ssi"></param>
        /// <returns></returns>
        public int insertStuScoreInfo(StuScoreInfo ssi) 
        {
            // Returns the new row's score_id, read back with SELECT @@IDENTITY in the same batch.
            return SQLinsertStuScoreInfo(ssi);
        }
        /// <summary>
        /// 设置stuScore的答案
        /// </summary>
        /// <param name="ssi"></param>
        public void UpdatestuScoreInfoAnswer(StuScoreInfo ssi)
        {
            // Only Answer is written, matched on score_id, so score_id must already be set, for
            // example from GetstuScoreInfoID.
            SQLUpdatestuScoreInfoAnswer(ssi);
        }
        /// <summary>
        /// 通过考生评卷后得出QuestionType表的分数
        /// </summary>
        /// <param name="ssi"></param>
        public void UpdatestuScoreInfoScore(StuScoreInfo ssi) 
        {
            // Behaviour depends on ssi.Score: an empty string rewrites exam, person, question and
            // answer, and any other value writes only Score.
            SQLUpdatestuScoreInfo(ssi);
        }
        public StuScoreInfo GetstuScoreInfoID(string Person_Id, string ExamID, string Question_id) 
        {
            // Builds the WHERE tail from the non-blank arguments; for example Person_Id "5",
            // ExamID "3" and Question_id "" give " where Person_Id=@Person_Id and
            // Exam_id=@Exam_id" with two parameters. Later clauses begin with "and", so Person_Id
            // must be non-blank for the text to start with where.
            string items = "";
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (Person_Id.Trim().Length > 0)
            {
                items = " where Person_Id=@Person_Id";
                parameters.Add(CreateParameter("@Person_Id", Person_Id));
            }
            if (ExamID.Trim().Length > 0)
            {
                items = items + " and Exam_id=@Exam_id";
                parameters.Add(CreateParameter("@Exam_id", ExamID));
            }
            if (Question_id.Trim().Length > 0) 
            {
                items = items + " and Question_Id=@Question_Id";
                parameters.Add(CreateParameter("@Question_Id", Question_id));
            }
            SqlDataReader sdr=SQLGetstuScoreInfoID(items, parameters.ToArray());
            StuScoreInfo ssi = new StuScoreInfo();
            // Only the first matching row is read. With no row, the returned object has all fields
            // null; the object itself is not null.
            if (sdr.Read()) 
            {
                ssi.score_id = sdr["score_id"].ToString().Trim();
                ssi.Answer = sdr["Answer"].ToString().Trim();
                // A NULL or blank Score reads as "" and leaves ssi.Score null, so callers can tell
                // an ungraded answer from a zero.
                if (sdr["Score"].ToString().Trim() != "")
                {
                    ssi.Score = sdr["Score"].ToString();
                }
            }
            // Closing the reader releases the connection SqlHelper opened for it.
            sdr.Close();
            return ssi;
        }
        public int GetstuScoreInfoCount(string Person_Id, string ExamID)
        {
            // Counts stuScore rows for a student and exam, using the same tail-building rules as
            // GetstuScoreInfoID.
            string items = "";
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (Person_Id.Trim().Length > 0)
            {
                items = " where Person_Id=@Person_Id";
                parameters.Add(CreateParameter("@Person_Id", Person_Id));
            }
            if (ExamID.Trim().Length > 0)
            {
                items = items + " and Exam_id=@Exam_id";
                parameters.Add(CreateParameter("@Exam_id", ExamID));
            }
            return SQLGetstuScoreInfoCount(items, parameters.ToArray());
            
        }
        /// <summary>
        /// 通过Exam_id与Person_Id和DATALENGTH(stuScore.Answer)=0得出未做试卷的学生的信息
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="Person_id"></param>
        /// <param name="ExamID"></param>
        /// <returns></returns>
        public int GetstuScoreInfoNotdoCountBytypeid(string typeid, string Person_id, string ExamID)
        {
            // Selects the matching stuScore rows whose Answer has zero length, turns each
            // Question_Id into a bare QuestionInfo, and returns how many of those GetQByIDsAndType
            // returns for typeid.
            string items = "";
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (typeid.Trim().Length > 0)
            {
                items = " where Person_id=@Person_id";
                parameters.Add(CreateParameter("@Person_id", Person_id));
            }
            if (Person_id.Trim().Length > 0)
            {
                items = items + " and Exam_id=@Exam_id";
                parameters.Add(CreateParameter("@Exam_id", ExamID));
            }
            if (ExamID.Trim().Length > 0) 
            {
                items += " and DATALENGTH(stuScore.Answer)=0 ";
            }
            DataTable dt = SQLGetstuScoreInfoCountBytypeid(items, parameters.ToArray());
            ArrayList sublist = new ArrayList();
            for (int i = 0; i < dt.Rows.Count; i++) 
            {
                QuestionInfo qinfo = new QuestionInfo();
                // Convert.ToInt32 throws if a Question_Id is not numeric. Only Question_Id is
                // filled in on each QuestionInfo.
                qinfo.Question_Id = Convert.ToInt32(dt.Rows[i]["Question_Id"].ToString());
                sublist.Add(qinfo);
            }
            return qDAL.GetQByIDsAndType(sublist, typeid).Count;
        }
        /// <summary>
        /// 运用sql语句中sqldatareader进行自动评阅得出QuestionType的分数;
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="sutid"></param>
        /// <param name="Examid"></param>
        /// <param name="basictypeid"></param>
        public void AutoScore(string typeid, string sutid, string Examid, string basictypeid) 
        {
            string items = "";
            // The tail starts with " and" because SQLGetstuScoreInfobyTypeId already uses the join
            // condition as its WHERE.
            items = " and Question.Type_Id=@Type_Id and Exam_id=@Exam_id and Person_Id=@Person_Id ";
            SqlParameter[] parameters = new SqlParameter[] {
                CreateParameter("@Type_Id", typeid),
                CreateParameter("@Exam_id", Examid),
                CreateParameter("@Person_Id", sutid) };
            //首先得出,Questiontype中评阅的题目,比较出学生的选择与questiontype中的reference是否一致,如果一致则加分
            SqlDataReader sdr = SQLGetstuScoreInfobyTypeId(items, parameters);
            // One StuScoreInfo is reused for every row. Each pass overwrites Answer, Question_Id,
            // AnswerS, Score and score_id before the update, so no graded value carries over to
            // the next question.
            StuScoreInfo ssi = new StuScoreInfo();
            while (sdr.Read())
            {
                ssi.Answer = sdr["Answer"].ToString().Trim().ToLower();
                ssi.Question_Id = sdr["Question_Id"].ToString().Trim();
                ssi.AnswerS = adDAL.GetAnswer(ssi.Question_Id);
                // This default stores a wrong answer, or any basictypeid other than "1" or "2", as
                // 0 through the Score-only update. Example: with basictypeid "1", a stored " B "
                // becomes "b"; if the reference answer is "b", the question's paper score replaces
                // the 0, and otherwise 0 is written.
                ssi.Score = "0";
                if (basictypeid == "1")
                {
                    // GetAnswer gives the reference answer in lower case, as the student's
                    // answer is read above.
                    if (ssi.Answer == ssi.AnswerS)
                    {
                        ssi.Score = GetScoreByExamAndQuestion(Examid, sdr["Question_id"].ToString().Trim());
                    }
                }
                else if (basictypeid == "2")
                {
                    // This is the same exact comparison as the "1" branch, because Answer was
                    // already trimmed and lower-cased when read.
                    if (ssi.Answer.ToLower().Trim() == ssi.AnswerS)
                    {
                        ssi.Score = GetScoreByExamAndQuestion(Examid, sdr["Question_id"].ToString());
                    }
                }
                // score_id selects the row that the update targets.
                ssi.score_id = sdr["score_id"].ToString().Trim();
                SQLUpdatestuScoreInfo(ssi);
            }
            sdr.Close();
        }
        public string GetScoreByExamAndQuestion(string Examid, string Question_id)
        {
            // Uses two lookups: the exam gives its paper id, and that paper gives the score it
            // assigns to the question, returned as text.
            string PaperId = adDAL.GetExamPaperId(Examid);
            string Score = "";
            Score = pqDAL.GetScorebyPaperIDAndQuestionID(PaperId, Question_id);
            return Score;
        }
        /// <summary>
        /// 判断试卷的所有考试是否有学生在考试
        /// </summary>
        /// <param name="paperid"></param>
        /// <returns></returns>
        public bool IsStubyPaperId(string paperid)
        {
            // Returns true only when none of the paper's exams has any stuScore row. The first
            // exam that has rows ends the loop with false, and a paper with no exams gives true.
            ArrayList exlist = adDAL.GetExamIdListByPaperId(paperid);
            for (int i = 0; i < exlist.Count; i++)
            {
                ExamInfo ei = new ExamInfo();
                ei = (ExamInfo)exlist[i];
                if (IsStubyExamId(ei.Exam_id) != 0)
                {
                    return false;
                }
            }
            return true;
        }
        public string GetstusumScorebyStuidAndExamid(string stuid, string Examid)
        {
            string items = "";
            // Sums Score over all of the student's rows for the exam, converts the total to int
            // and returns it as text; for example, rows 5, 3 and 0 give "8". SQL SUM skips NULL
            // scores.
            items = " where Exam_id=@Exam_id and Person_Id=@Person_Id";
            return SQLGetstusumScorebyStuidAndExamid(items,
                CreateParameter("@Exam_id", Examid),
                CreateParameter("@Person_Id", stuid)).ToString();
        }
        /// <summary>
        /// 通过考试判断试卷的试题是否被考生评阅过
        /// </summary>
        /// <param name="examid"></param>
        /// <returns></returns>
        public int IsStubyExamId(string examid)
        {
            string items = "";
            // No leading space is needed because the SELECT text ends with one. The count is the
            // number of rows in the returned table, so the whole result set is loaded in order to
            // count it.
            items = "where Exam_id=@Exam_id";
            return SQLGetstuScoreInfoCountBytypeid(items, CreateParameter("@Exam_id", examid)).Rows.Count;
        }


        #region 数据库语句函数

        private static SqlParameter CreateParameter(string name, string value)
        {
            // A null value becomes an empty string, so every parameter is sent with a value. For
            // example, the Answer that insertALLStuScoreInfo leaves null is stored as ''.
            return new SqlParameter(name, value ?? "");
        }

        private int SQLinsertStuScoreInfo(StuScoreInfo ssi)
        {
            string insSql;
            int score_id;
            // Score is not part of the insert. It is set later by the Score-only update.
            insSql = "insert into stuScore(Exam_id,Person_Id,Question_Id,Answer) "
                + "values (@Exam_id,@Person_Id,@Question_Id,@Answer);SELECT @@IDENTITY";
            // ExecuteScalar returns the @@IDENTITY from the second statement, which is the
            // identity the insert just generated, converted to int.
            score_id = Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, insSql,
                CreateParameter("@Exam_id", ssi.Exam_id),
                CreateParameter("@Person_Id", ssi.Person_Id),
                CreateParameter("@Question_Id", ssi.Question_Id),
                CreateParameter("@Answer", ssi.Answer)));
            return score_id;
        }
        private bool SQLUpdatestuScoreInfo(StuScoreInfo ssi) 
        {
            string updSql = "";
            // Only an exactly empty Score takes this branch. A null Score is not equal to "" and
            // goes to the Score-only update.
            if (ssi.Score == "")
            {
                updSql = "update stuScore set Exam_id=@Exam_id,Person_Id=@Person_Id, Question_Id=@Question_Id,"
                    + "Answer=@Answer where score_id=@score_id ";
                SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, updSql,
                    CreateParameter("@Exam_id", ssi.Exam_id),
                    CreateParameter("@Person_Id", ssi.Person_Id),
                    CreateParameter("@Question_Id", ssi.Question_Id),
                    CreateParameter("@Answer", ssi.Answer),
                    CreateParameter("@score_id", ssi.score_id));

            }
            else 
            {
                updSql = "update stuScore set Score=@Score "
                + "where Score_id=@score_id ";
                SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, updSql,
                    CreateParameter("@Score", ssi.Score),
                    CreateParameter("@score_id", ssi.score_id));
            
            }
            // Always returns true; the affected row count is not checked, so an unknown score_id
            // passes without notice.
            return true;
        }
        private bool SQLUpdatestuScoreInfoAnswer(StuScoreInfo ssi)
        {
            string updSql;
            updSql = "update stuScore set Answer=@Answer "
                + "where score_id=@score_id ";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, updSql,
                CreateParameter("@Answer", ssi.Answer),
                CreateParameter("@score_id", ssi.score_id));
            return true;
        }
        private bool SQLDeletestuScoreInfo(string ID)
        {
            // Removes a single answer row by its score_id.
            string delSql = " delete from stuScore where score_id=@score_id ";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, delSql,
                CreateParameter("@score_id", ID));
            return true;
        }
        private SqlDataReader SQLGetstuScoreInfoID(string items, params SqlParameter[] parameters)
        {
            // items is appended unchanged and must carry its own WHERE; an empty string selects
            // the whole table.
            string selSql = " select * from stuScore " + items;
            return SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, selSql, parameters);
        }
        public int SQLGetstuScoreInfoCount(string items)
        {
            // Use this overload for tails that contain no parameter placeholders.
            return SQLGetstuScoreInfoCount(items, new SqlParameter[0]);
        }
        private int SQLGetstuScoreInfoCount(string items, SqlParameter[] parameters)
        {
            // No space follows stuScore, so items must begin with one, as the built tails " where
            // ..." do.
            string selSql = " select count(*) from stuScore" + items;
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, selSql, parameters));
        }
        private DataTable SQLGetstuScoreInfoCountBytypeid(string items, params SqlParameter[] parameters)
        {
            string selSql = " select * from stuScore " + items;
            DataSet ds = SqlHelper.ExecuteDataset(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, selSql, parameters);
            // Only the first table of the DataSet is returned, and this single SELECT produces
            // exactly one.
            return ds.Tables[0];
        }
        private SqlDataReader SQLGetstuScoreInfobyTypeId(string items, params SqlParameter[] parameters)
        {
            // The join condition is the WHERE, so items must continue with " and ...". Each row
            // carries the stuScore columns plus Question.Type_id for the type filter.
            string selSql = " select stuScore.*,Question.Question_Id,Question.Type_id from stuScore,Question where Question.Question_Id=stuScore.Question_Id " + items;
            return SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, selSql, parameters);

        }
        private int SQLGetstusumScorebyStuidAndExamid(string items, params SqlParameter[] parameters)
        {
            string selSql = " select sum(Score) from stuScore " + items;
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, selSql, parameters));
        }

        #endregion 
	}
}
