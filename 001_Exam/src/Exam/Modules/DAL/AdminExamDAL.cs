/*
 * Reads and writes the exam system's SQL Server tables: exams, papers, subjects, question types,
 * people, exam registrations and scores. Each public method builds its own command text and runs
 * it through SqlHelper against the connection string in the conn_Default app setting. Results are
 * mapped into info objects collected in ArrayLists, or returned as scalars converted to strings or
 * numbers. Most queries bind values through Param. The score listings built by the SqlExamSeeScore
 * methods instead concatenate filter values escaped with SqlText. Checks for whether an exam is
 * running compare DateTime.Now, formatted as sortable text, with each exam's start and end
 * columns, so their answers depend on the moment of the call.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Net;

namespace Exam.Modules.DAL
{

    /// <summary>
    /// None of the methods read or write instance state. Each call opens its own command, so
    /// methods can be called in any order and each one sees the database as it is at that moment.
    /// </summary>
    public class AdminExamDAL
    {
        public Config conn = new Config();

        /// <summary>
        /// Wraps a value as a named parameter and turns null into an empty string, so a missing
        /// property still sends a value. Several callers pass every parameter even when the
        /// matching filter clause was left out of the SQL; those extra parameters are not
        /// referenced by the command text.
        /// </summary>
        private static SqlParameter Param(string name, object value)
        {
            return new SqlParameter(name, value ?? "");
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal without
        /// ending it; for example O'Neil becomes O''Neil. Only the SqlExamSeeScore builders use it,
        /// and they test for null first because calling Replace on null would throw.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        #region 考试监控信息

        /// <summary>
        /// 根据考试ID来获取正在考试参加考试人数
        /// </summary>
        /// <param name="ExamId">考试Id</param>
        /// <returns></returns>

        public int GetStuExamCount(string ExamId)
        {
            // Counts rows in stuScore, optionally for one exam, and returns 0 unless a matching
            // exam is running now. Example: ExamId 5 with 12 stuScore rows returns 12 while exam 5
            // is running, and 0 before it starts or after it ends.
            string sqlStuExam = "select count(*) from stuScore";
            // The current time is sent as sortable ISO 8601 text, so SQL Server has to convert it
            // back to a datetime to do the between comparison.
            string nowTime = System.DateTime.Now.ToString("s");
            string sqlExam = "select count(*) from Exam where  @NowTime between Exam_start_time and Exam_End_time";
            // An empty id leaves both queries unfiltered, so the first counts every stuScore row
            // and the second counts all running exams. Any running exam then lets the full total
            // through. The @ExamId parameter is still sent but not used.
            if (ExamId != "")
            {
                sqlStuExam += " where Exam_id=@ExamId";
                sqlExam += " and Exam_id=@ExamId";
            }
            int i = Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlStuExam, Param("@ExamId", ExamId)));
            int j = Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExam, Param("@NowTime", nowTime), Param("@ExamId", ExamId)));
            // The second count only acts as a gate: zero forces the result to 0, and any other
            // value leaves the first count unchanged.
            if (j == 0)
                i = 0;
            return i;
        }
        /// <summary>
        /// 根据考试ID来获取正在考试试卷Id
        /// </summary>
        /// <param name="ExamId">考试Id</param>
        /// <returns></returns>
        public string GetExamPaperId(string ExamId)
        {
            // Returns the paper id as text, or an empty string when no exam has that id, because
            // Convert.ToString turns a null or DBNull scalar into an empty string.
            string sqlPaper = "select Paper_id from Exam where Exam_id=@ExamId";
            string PaperId = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPaper, Param("@ExamId", ExamId)));
            return PaperId;

        }
        /// <summary>
        /// 根据试卷Id获取考试Id
        /// </summary>
        /// <param name="PaperId">试卷Id</param>
        /// <returns></returns>
        public ArrayList GetExamIdListByPaperId(string PaperId)
        {
            // Each exam using the paper becomes an ExamInfo with only Exam_id filled, and an
            // unknown paper yields an empty list. GetExamId runs the same query but returns the
            // raw DataTable.
            string sqlExam = "select Exam_id from Exam where Paper_id=@PaperId";
            ArrayList examArr = new ArrayList();

            DataSet ds = SqlHelper.ExecuteDataset(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExam, Param("@PaperId", PaperId));
            DataTable dt = ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ExamInfo ei = new ExamInfo();
                ei.Exam_id = (dt.Rows[i]["Exam_id"]).ToString();
                examArr.Add(ei);
            }

            return examArr;
        }
        #endregion
        #region 考试管理

        /// <summary>
        /// 获取考试试卷信息
        /// </summary>
        /// <returns></returns>
        public PaperInfo GetPaperinfo(PaperInfo pi)
        {
            // Only pi.Paper_id is read, and the result is a fresh PaperInfo. When no paper
            // matches, its fields stay unset, so callers can only tell a missing paper by checking
            // the returned Paper_id.
            PaperInfo p1 = new PaperInfo();
            string Sql = "select * from Paper where Paper_id=@PaperId";
            SqlDataReader drPaper = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, Sql, Param("@PaperId", pi.Paper_id));
            // Paper_id is a single lookup key, so only the first row is read before the reader is
            // closed.
            if (drPaper.HasRows)
            {
                drPaper.Read();
                p1.Paper_id = drPaper["Paper_id"].ToString();
                p1.Paper_name = drPaper["Paper_name"].ToString();
                p1.Paper_time = drPaper["Paper_time"].ToString();
                p1.Subject_Id = drPaper["Subject_id"].ToString();
                p1.founder = drPaper["founder"].ToString();
            }
            drPaper.Close();

            return p1;
        }

        /// <summary>
        /// 通过课程名来获取试卷名
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPaperName(string SubjectId)
        {
            ArrayList PaperArr = new ArrayList();
            string sqlPaper = "select Paper_id,Paper_name from Paper";
            // With no subject, the list covers every paper in whatever order the server returns.
            // With a subject, it is filtered and sorted with the highest Paper_id first.
            if (SubjectId != "")
            {
                sqlPaper += " where Subject_id=@SubjectId order by Paper_id Desc";
            }
            SqlDataReader drPaper = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPaper, Param("@SubjectId", SubjectId));

            while (drPaper.Read())
            {
                PaperInfo p1 = new PaperInfo();

                p1.Paper_id = drPaper["Paper_id"].ToString();
                p1.Paper_name = drPaper["Paper_name"].ToString();
                PaperArr.Add(p1);

            }
            drPaper.Close();

            return PaperArr;
        }
        /// <summary>
        /// 获取题型
        /// </summary>
        /// <returns></returns>
        public ArrayList GetQuestionType()
        {
            ArrayList TypeArr = new ArrayList();
            // Reads every question type and replaces the basictype code with its display label: 1
            // single choice, 2 multiple choice, 3 fill in the blank, 4 text. Any other code keeps
            // its raw value, so a type with code 5 shows "5".
            string SqlQT = "select * from  type";
            SqlDataReader drType = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, SqlQT);
            if (drType.HasRows)
            {
                while (drType.Read())
                {
                    QuestionType qt = new QuestionType();
                    qt.type_id = drType["type_id"].ToString();
                    qt.type_name = drType["name"].ToString();
                    qt.basictype = drType["basictype"].ToString();
                    // The four checks run in sequence on the same field. Once a label replaces the
                    // digit it matches none of the later checks, so each row gets at most one
                    // label.
                    if (qt.basictype == "1")
                        qt.basictype = "单选题";
                    if (qt.basictype == "2")
                        qt.basictype = "多选题";
                    if (qt.basictype == "3")
                        qt.basictype = "填空题";
                    if (qt.basictype == "4")
                        qt.basictype = "文字题";

                    TypeArr.Add(qt);
                }
            }
            drType.Close();
            return TypeArr;
        }
        public string GetQtBasictype(string typeId)
        {
            // Unlike GetQuestionType, this returns the raw basictype code as stored, and an empty
            // string when the type id is unknown. GetAnswer branches on the same codes.
            string sql = "select Basictype from type where type_id=@TypeId";
            string basicType = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sql, Param("@TypeId", typeId)));
            return basicType;
        }
        /// <summary>
        /// 获取学院
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAcademy()
        {
            ArrayList perAcaArr = new ArrayList();
            // DISTINCT gives one entry per Introduction value among persons with Limit_id 3. Each
            // entry is a PersonInfo holding only Introduction.
            string sqlPer = "select DISTINCT(Introduction) from Person where Limit_id=3";

            SqlDataReader drPer = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPer);

            while (drPer.Read())
            {
                PersonInfo pera = new PersonInfo();
                pera.Introduction = drPer["Introduction"].ToString();
                perAcaArr.Add(pera);
            }
            drPer.Close();
            return perAcaArr;
        }
        /// <summary>
        /// 获取学生专业
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPersonSpe()
        {
            ArrayList perSpeArr = new ArrayList();
            // Same shape as GetAcademy but over Speciality, across every Introduction value.
            string sqlPer = "select DISTINCT(Speciality) from Person where Limit_Id=3";

            SqlDataReader drPer = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPer);
            while (drPer.Read())
            {
                PersonInfo pera = new PersonInfo();
                pera.Speciality = drPer["Speciality"].ToString();
                perSpeArr.Add(pera);
            }
            drPer.Close();
            return perSpeArr;
        }
        /// <summary>
        /// 通过学院获取学生专业
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPersonSpe(string academy)
        {
            ArrayList perSpeArr = new ArrayList();
            // Narrows the specialities to persons with Limit_Id 3 whose Introduction equals the
            // given academy; an unmatched academy gives an empty list.
            string sqlPer = "select DISTINCT(Speciality) from Person where Limit_Id=3 and Introduction=@Academy";

            SqlDataReader drPer = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPer, Param("@Academy", academy));
            while (drPer.Read())
            {
                PersonInfo pera = new PersonInfo();
                pera.Speciality = drPer["Speciality"].ToString();
                perSpeArr.Add(pera);
            }
            drPer.Close();
            return perSpeArr;
        }
        /// <summary>
        /// 获取课程名称
        /// </summary>
        /// <returns></returns>
        public ArrayList GetSubjectName()
        {
            ArrayList SubArr = new ArrayList();
            // Returns every subject as a SubjectInfo with name and id, highest id first.
            string sqlSub = "select Subject_Id,name from Subject order by Subject_Id desc";
            SqlDataReader drSub = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlSub);
            while (drSub.Read())
            {
                SubjectInfo Sub = new SubjectInfo();
                Sub.Name = drSub["name"].ToString();
                Sub.Subject_Id = drSub["Subject_Id"].ToString();
                SubArr.Add(Sub);
            }
            drSub.Close();
            return SubArr;
        }
        /// <summary>
        /// 获取班级
        /// </summary>
        /// <param name="Speciality"></param>
        /// <returns></returns>
        public ArrayList GetStuClass(string Speciality)
        {
            ArrayList StuClsArr = new ArrayList();
            // Unlike the other Person lookups, this query has no Limit_id filter, so classes of
            // any person with that speciality are listed.
            string sqlPer = "select DISTINCT(Class) from Person where Speciality=@Speciality";

            SqlDataReader drPer = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPer, Param("@Speciality", Speciality));
            while (drPer.Read())
            {
                PersonInfo pera = new PersonInfo();
                pera.Class = drPer["class"].ToString();
                StuClsArr.Add(pera);
            }
            drPer.Close();
            return StuClsArr;
        }
        /// <summary>
        /// 获取考试名
        /// </summary>
        /// <returns></returns>
        public ArrayList GetExamName(string SubjectId)
        {
            // Lists every exam of a subject, highest id first. GetNowExamName adds the time window
            // to the same query.
            string sqlExamId = "select Exam_name,Exam_id from exam where Subject_id=@SubjectId order by Exam_id desc";

            ArrayList Arr = new ArrayList();

            SqlDataReader drExam = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamId, Param("@SubjectId", SubjectId));
            while (drExam.Read())
            {
                ExamInfo ei = new ExamInfo();
                ei.Exam_id = drExam["Exam_id"].ToString();
                ei.Exam_name = drExam["Exam_name"].ToString();
                Arr.Add(ei);
            }
            drExam.Close();
            return Arr;

        }
        /// <summary>
        /// 获取正在进行的考试名
        /// </summary>
        /// <returns></returns>
        public ArrayList GetNowExamName(string SubjectId)
        {
            // An exam counts as running when the current time lies between its start and end. SQL
            // BETWEEN includes both ends, so an exam ending at 11:00 still matches at exactly
            // 11:00.
            DateTime dt = DateTime.Now;
            string nowTime = dt.ToString("s");
            string sqlExamId = "select Exam_name,Exam_id from exam where Subject_id=@SubjectId" +
               " and (@NowTime between Exam_start_time and Exam_End_time)";
            ArrayList Arr = new ArrayList();

            SqlDataReader drExam = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamId, Param("@SubjectId", SubjectId), Param("@NowTime", nowTime));
            while (drExam.Read())
            {
                ExamInfo ei = new ExamInfo();
                ei.Exam_id = drExam["Exam_id"].ToString();
                ei.Exam_name = drExam["Exam_name"].ToString();
                Arr.Add(ei);
            }
            drExam.Close();
            return Arr;

        }
        /// <summary>
        /// 获取学生名单
        /// </summary>
        /// <returns></returns>
        public ArrayList GetStuName(string Class, string Speciality, string year)
        {

            ArrayList stuNameArr = new ArrayList();
            // Starts from all persons with Limit_Id 3 and appends one AND clause per supplied
            // filter. A blank Speciality or Class skips its clause.
            string sqlStu = "select name,Person_id  from Person where Limit_Id=3 ";
            if (Speciality != "")
            {
                sqlStu += " and Speciality=@Speciality";
            }
            if (year != " ")
            {
                sqlStu += " and year=@Year";

            }
            if (Class != "")
            {
                sqlStu += " and Class=@Class";
            }

            // All three parameters are passed every time; those whose clause was skipped are not
            // referenced by the SQL.
            SqlDataReader drStu = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                    CommandType.Text, sqlStu, Param("@Speciality", Speciality), Param("@Year", year), Param("@Class", Class));
            while (drStu.Read())
            {
                PersonInfo pInfo = new PersonInfo();
                pInfo.name = drStu["name"].ToString();
                pInfo.Person_id = drStu["Person_id"].ToString();
                stuNameArr.Add(pInfo);
            }
            drStu.Close();

            return stuNameArr;
        }
        /// <summary>
        /// 获取学生人数
        /// </summary>
        /// <returns></returns>
        public string GetStuCount(string Class, string Speciality, string year, string academy)
        {
            // Uses the same filter building as GetStuName plus an academy filter on Introduction,
            // and returns the count as text, for example "0" when nothing matches.
            string sqlStu = "select Count(*)  from Person where Limit_Id=3 ";
            if (Speciality != "")
            {
                sqlStu += " and Speciality=@Speciality";
            }
            if (academy != "")
            {
                sqlStu += " and Introduction=@Academy";
            }
            if (year != " ")
            {
                sqlStu += " and year=@Year";
            }
            if (Class != "")
            {
                sqlStu += " and Class=@Class";
            }
            string StuCount = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                    CommandType.Text, sqlStu, Param("@Speciality", Speciality), Param("@Academy", academy),
                    Param("@Year", year), Param("@Class", Class)));

            return StuCount;
        }
        /// <summary>
        /// 查看考试信息
        /// </summary>
        /// <param name="Exam_id">考试编号</param>
        /// <returns></returns>
        public ExamInfo GetExamInfo(string Exam_id)
        {
            ExamInfo ei = new ExamInfo();
            // The WHERE clause joins Exam to Paper and Subject, so a row comes back only when the
            // exam's paper and subject both exist. Otherwise the returned ExamInfo keeps its
            // fields unset.
            string sqlExam = "select Exam.*,Paper.Paper_name as Paper_name,Subject.name as Subject_name " +
            " from Exam,Paper,Subject where Exam_id=@ExamId" +
           " and Exam.Subject_id=Subject.Subject_id and Exam.Paper_id=Paper.Paper_id";
            SqlDataReader drExam = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                    CommandType.Text, sqlExam, Param("@ExamId", Exam_id));
            if (drExam.HasRows)
            {
                drExam.Read();
                ei.Exam_id = drExam["Exam_id"].ToString();
                ei.Exam_name = drExam["Exam_name"].ToString();
                ei.Paper_id = drExam["Paper_id"].ToString();
                ei.Subject_id = drExam["Subject_id"].ToString();
                ei.Exam_start_time = drExam["Exam_start_time"].ToString();
                ei.Exam_End_time = drExam["Exam_End_time"].ToString();
                ei.Papername = drExam["Paper_name"].ToString();
                ei.Subjectname = drExam["Subject_name"].ToString();
            }
            drExam.Close();
            return ei;
        }
        /// <summary>
        /// 考试学生信息
        /// </summary>
        /// <param name="Exam_id">考试编号</param>
        /// <returns>学生信息数组</returns>
        public ArrayList GetExamStuInfo(string Exam_id)
        {
            ArrayList stuArr = new ArrayList();
            // The first query lists each registration with its exam name. Each row then triggers a
            // second query for that person's details, so the number of queries is one plus the
            // number of registrations.
            string sqlstu = "select Person_id,Exam_name,Examstu_id from ExamStu,Exam where ExamStu.Exam_id=@ExamId" +
                 " and Exam.Exam_id=ExamStu.Exam_id";
            SqlDataReader dressStu = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                   CommandType.Text, sqlstu, Param("@ExamId", Exam_id));
            // The nested try/finally blocks close both readers even when a conversion throws,
            // releasing the connection each reader holds.
            try
            {
            while (dressStu.Read())
            {
                ExamstuInfo stu = new ExamstuInfo();
                stu.Person_id = dressStu["Person_id"].ToString();
                stu.Exam_name = dressStu["Exam_name"].ToString();
                // Examstu_id must be numeric text; an empty or non-numeric value makes
                // Convert.ToInt32 throw a FormatException.
                stu.Examstu_id = Convert.ToInt32(dressStu["Examstu_id"].ToString());
                string sqlPer = "select name,Speciality,year,class from Person where Person_id=@PersonId";
                SqlDataReader dresPer = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                   CommandType.Text, sqlPer, Param("@PersonId", stu.Person_id));
                try
                {
                // If several Person rows share the id, the last one read wins. With none, the
                // person fields stay unset but the registration is still added to the list.
                while (dresPer.Read())
                {
                    stu.year = dresPer["year"].ToString();
                    stu.Speciality = dresPer["Speciality"].ToString();
                    stu.Class = dresPer["Class"].ToString();
                    stu.Person_name = dresPer["name"].ToString();
                }
                }
                finally
                {
                    dresPer.Close();
                }
                stuArr.Add(stu);
            }
            }
            finally
            {
                dressStu.Close();
            }
            return stuArr;
        }
        /// <summary>
        /// 获取考试学生数目
        /// </summary>
        /// <param name="Exam_id">考试编号</param>
        /// <returns></returns>
        public string GetExamStuCount(string Exam_id)
        {
            // Returns the count as text, for example "0" for an exam with no registrations.
            string sqlExamStu = "select Count(*) as SutCount from ExamStu where Exam_id=@ExamId";
            string stuNum = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                  CommandType.Text, sqlExamStu, Param("@ExamId", Exam_id)));
            return stuNum;
        }
        /// <summary>
        ///添加考试数据
        /// </summary>
        /// <param name="ei">考试信息</param>
        public int InsertExam(ExamInfo ei)
        {
            // The insert lists no columns, so the five values must match the Exam table's
            // non-identity columns in order: name, paper, subject, start, end. SELECT @@IDENTITY
            // in the same batch returns the new row's id.
            string sql = "insert into Exam values(@ExamName,@PaperId,@SubjectId,@StartTime,@EndTime);SELECT @@IDENTITY";

            // The returned id is converted to a 32-bit integer.
            int id = Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                     CommandType.Text, sql, Param("@ExamName", ei.Exam_name), Param("@PaperId", ei.Paper_id),
                     Param("@SubjectId", ei.Subject_id), Param("@StartTime", ei.Exam_start_time),
                     Param("@EndTime", ei.Exam_End_time)));
            return id;
        }
        /// <summary>
        /// 检查参加考试的人是否重复
        /// </summary>
        /// <param name="stu">参加考试的人信息</param>
        /// <returns>重复则返回false;</returns>
        public bool SeeExamStu(ExamstuInfo stu)
        {
            // Returns false when a registration of this person for this exam already exists. It
            // returns true when no row is found, meaning an insert may go ahead.
            string sqlstu = "select Examstu_id from Examstu where Exam_id=@ExamId and Person_id=@PersonId";
            string stuId = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                  CommandType.Text, sqlstu, Param("@ExamId", stu.Exam_id), Param("@PersonId", stu.Person_id)));
            if (stuId != "" && stuId != null)
            {
                return false;
            }
            return true;


        }
        /// <summary>
        /// 通过考试编号获取考试结束时间
        /// </summary>
        /// <param name="ExamId">考试编号</param>
        /// <returns></returns>
        public string GetExamEnd_time(string ExamId)
        {
            // Returns the end time as text, or an empty string for an unknown exam.
            string sqlTime = "select Exam_End_time from exam where Exam_Id=@ExamId";
            string EndTime = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                   CommandType.Text, sqlTime, Param("@ExamId", ExamId)));


            return EndTime;
        }
        public bool GetExamIfStart(string ExamId)
        {
            DateTime dt = DateTime.Now;
            string NowTime = dt.ToString("s");
            // Returns false while the exam is inside its time window, and true otherwise: before
            // it starts, after it ends, and when the id does not exist.
            string sqlTime = "select Exam_id from exam where Exam_Id=@ExamId and (@NowTime between Exam_start_time and Exam_End_time)";
            string examID = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                   CommandType.Text, sqlTime, Param("@ExamId", ExamId), Param("@NowTime", NowTime)));
            if (examID != "")
            {
                return false;
            }
            return true;
        }
        public bool GetExamIfDel(string ExamId)
        {
            DateTime dt = DateTime.Now;
            string NowTime = dt.ToString("s");
            // Runs the same query as GetExamIfStart with the result inverted, so it is true only
            // while the exam is in progress.
            string sqlTime = "select Exam_id from exam where Exam_Id=@ExamId and (@NowTime between Exam_start_time and Exam_End_time)";
            string examID = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                   CommandType.Text, sqlTime, Param("@ExamId", ExamId), Param("@NowTime", NowTime)));
            if (examID != "")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 插入考试人员
        /// </summary>
        /// <param name="stu">人员编号和考试编号信息</param>
        /// <param name="count">参加考试的人数</param>
        /// <returns>重复则返回false</returns>
        public bool InsetExamStu(ExamstuInfo stu,ref int count)
        {
            // count rises only when a row is actually inserted, so a caller looping over several
            // people ends with the number of new registrations. Adding A, then B, then A again
            // raises count by 2, and the third call returns false.
            if (SeeExamStu(stu))//首先查看是不是已经添加过此人
            {
                string sqlExamStu = "insert into Examstu(Exam_id,Person_id) values(@ExamId,@PersonId)";
                SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                 CommandType.Text, sqlExamStu, Param("@ExamId", stu.Exam_id), Param("@PersonId", stu.Person_id));
                count++;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        ///修改考试数据
        /// </summary>
        /// <param name="ei">考试信息</param>
        public void UpdateExam(ExamInfo ei)
        {
            // Overwrites every editable column of the exam with ei's values, matched by Exam_id;
            // an unknown id updates nothing.
            string sql = "update Exam set Exam_name=@ExamName,Paper_id=@PaperId" +
                ",Subject_id=@SubjectId,Exam_start_time=@StartTime" +
                ",Exam_End_time=@EndTime where Exam_id=@ExamId";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sql, Param("@ExamName", ei.Exam_name), Param("@PaperId", ei.Paper_id),
                Param("@SubjectId", ei.Subject_id), Param("@StartTime", ei.Exam_start_time),
                Param("@EndTime", ei.Exam_End_time), Param("@ExamId", ei.Exam_id));
        }
        //修改分数
        public void UpdateExamScore(string ExamId, string PersonId,string ExamScore)
        {
            // Sets the score of the registration matched by both exam and person; the score is
            // bound as text and converted by the server to the column type.
            string sql = "update Examstu set Exam_Score=@ExamScore" +
                " where Exam_Id=@ExamId and Person_Id=@PersonId";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sql, Param("@ExamScore", ExamScore), Param("@ExamId", ExamId), Param("@PersonId", PersonId));

        }
        /// <summary>
        /// 根据编号删除参试人员
        /// </summary>
        /// <param name="sid">参试人员编号</param>
        public void DelDate(string sid, string Exam_id)
        {

            // Both ids must match, so a registration id that belongs to a different exam deletes
            // nothing.
            string sql = "delete from ExamStu where ExamStu_id=@ExamStuId and Exam_id=@ExamId";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                  CommandType.Text, sql, Param("@ExamStuId", sid), Param("@ExamId", Exam_id));
        }

        /// <summary>
        /// 修改密码的判断
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="ordpwd"></param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public int UpdateStu(string uid, string ordpwd, string newpwd)
        {
            // Checks that the user id and old password match a Person row before changing
            // anything. It returns 1 after updating, and 0 when the pair does not match, leaving
            // the data untouched.
            string sqlstu = "select Person_Id from Person where User_id=@UserId and Pwd=@Pwd";
            string stuId = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                  CommandType.Text, sqlstu, Param("@UserId", uid), Param("@Pwd", ordpwd)));
            if (stuId != "" && stuId != null)
            {
                // The update is keyed by User_id, so every row with that User_id gets the new
                // password.
                sqlstu = "Update Person set Pwd=@Pwd where User_id=@UserId";
                SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlstu, Param("@Pwd", newpwd), Param("@UserId", uid));
                return 1;
            }
            else return 0;
        }

        public ExamInfo GetPaperId(string PersonId, string SubjectId)
        {
            ExamInfo ei = new ExamInfo();
            DateTime dt = DateTime.Now;
            string NowTime = dt.ToString("s");
            // Finds a registration of this person with Exam_key 0 for a running exam of the given
            // subject, returning both the exam id and its paper id.
            string sqlPaperId = "select exam.Exam_id,Paper_id from examstu,exam where  examstu.Person_id=@PersonId" +
                " and Exam_key=0 and Examstu.exam_id=exam.exam_id and (@NowTime between Exam_start_time and Exam_End_time)" +
                " and Examstu.exam_id=exam.exam_id and Subject_id=@SubjectId";
            SqlDataReader drPapId = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlPaperId, Param("@PersonId", PersonId), Param("@NowTime", NowTime),
                Param("@SubjectId", SubjectId));
            // Only the first matching row is used, and with several matches the choice depends on
            // the order the server returns them. Returns null when nothing matches, so callers
            // must check the result before using it.
            if (drPapId.HasRows)
            {
                drPapId.Read();
                ei.Exam_id = drPapId["Exam_id"].ToString();
                ei.Paper_id = drPapId["Paper_id"].ToString();
                drPapId.Close();
                return ei;
            }
            drPapId.Close();
            return null;
        }
        /// <summary>
        /// 更新交卷状态为已交卷
        /// </summary>
        /// <param name="es">考试信息</param>
        public void UpdateExamKey(ExamstuInfo es)
        {
            // Sets Exam_key for the one registration matched by person and exam; es supplies all
            // three values.
            string sqlExamScore = "update Examstu set Exam_key=@ExamKey where Person_id=@PersonId" +
                " and Exam_id=@ExamId";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamScore, Param("@ExamKey", es.Exam_key), Param("@PersonId", es.Person_id),
                Param("@ExamId", es.Exam_id));
        }
        public void UpdateExamKeyStu(ExamstuInfo es)
        {
            // Same update as UpdateExamKey, but the person is found from User_id through a
            // subquery. An unknown User_id makes the subquery NULL, so no row is updated. A
            // User_id shared by several persons makes the statement fail.
            string sqlExamScore = "update Examstu set Exam_key=@ExamKey where Exam_id=@ExamId " +
                "and  Person_Id=(select Person_Id from Person where User_id=@UserId) ";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamScore, Param("@ExamKey", es.Exam_key), Param("@ExamId", es.Exam_id),
                Param("@UserId", es.User_id));
        }
        /// <summary>
        /// 更新考试可见状态
        /// </summary>
        /// <param name="ExamId">考试编号</param>
        /// <param name="ExamSee">可见状态</param>
        public void UpdateExamSee(string ExamId, string ExamSee)
        {
            // Applies the visibility flag to every registration of the exam at once.
            string sqlExamScore = "update Examstu set Exam_See=@ExamSee where Exam_id=@ExamId";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamScore, Param("@ExamSee", ExamSee), Param("@ExamId", ExamId));
        }

        #endregion
        #region 考试成绩
        /// <summary>
        /// 查看考试是否可以察看
        /// </summary>
        /// <param name="Exam_id">考试编号</param>
        /// <returns></returns>
        public bool SelectExam_SeeStu(string Exam_id)
        {
            // ExecuteScalar returns Exam_See from the first registration only, so the answer
            // reflects that one row. Returns true only when the value is "0"; an exam with no
            // registrations gives an empty string and therefore false.
            string Exam_See = "select Exam_See from ExamStu where Exam_id=@ExamId";
            string See = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, Exam_See, Param("@ExamId", Exam_id)));
            if (See.Trim() != "0")
                return false;
            return true;
        }
        /// <summary>
        /// 获取考试学生数
        /// </summary>
        /// <param name="es">考试信息</param>
        /// <returns></returns>
        public string NowExamStuCount(ExamScoreInfo es, int i)
        {
            //获取SQL语句
            string Sql = SqlExamSeeScore(es, i);
            // Only i == 3 makes SqlExamSeeScore produce a Count(*) query. With other values,
            // ExecuteScalar returns the first column of the first listed row, which is an Exam_id.
            string count = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, Sql));
            return count;
        }
        /// <summary>
        /// 获取考试中的学生信息
        /// </summary>
        /// <param name="es">考试信息</param>
        /// <returns></returns>
        public ArrayList GetStuExamScore(ExamScoreInfo es)
        {
            ArrayList ExamStuArr = new ArrayList();
            // Builds the listing without a time restriction, using only the filters set on es. The
            // overload taking i maps rows the same way over the time-restricted variants.
            string sqlExamStu = SqlExamSeeScore(es);

            SqlDataReader drStuExam = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamStu);
            while (drStuExam.Read())
            {
                ExamScoreInfo ExamScore = new ExamScoreInfo();

                ExamScore.Exam_name = drStuExam["Exam_name"].ToString();
                ExamScore.Paper_name = drStuExam["Paper_name"].ToString();
                ExamScore.Person_id = drStuExam["Person_Id"].ToString();
                ExamScore.Exam_id = drStuExam["Exam_id"].ToString();
                ExamScore.year = drStuExam["year"].ToString();//学生信息
                ExamScore.Class = drStuExam["Class"].ToString();//学生信息
                ExamScore.Speciality = drStuExam["Speciality"].ToString();//学生信息
                ExamScore.Person_name = drStuExam["Person_name"].ToString();//学生信息
                ExamScore.Exam_key = drStuExam["Exam_key"].ToString();//是否已交卷
                // Exam_key 1 becomes the submitted label. Any other value, including null (which
                // reads as an empty string), becomes the not-submitted label.
                if (ExamScore.Exam_key.Trim() == "1")
                    ExamScore.Exam_key = "已交卷";
                else
                    ExamScore.Exam_key = "未交卷";
                ExamScore.Exam_See = drStuExam["Exam_See"].ToString();//是否可查看
                // Exam_See 1 shows as not allowed, and anything else, including 0 and null, shows
                // as allowed.
                if (ExamScore.Exam_See.Trim() == "1")
                    ExamScore.Exam_See = "未允许";
                else
                    ExamScore.Exam_See = "允许";
                ExamScore.Exam_Score = drStuExam["Exam_Score"].ToString();//分数
                ExamStuArr.Add(ExamScore);
            }
            drStuExam.Close();
            return ExamStuArr;
        }
        /// <summary>
        /// 获取考试的学生信息
        /// </summary>
        /// <param name="es">考试信息</param>
        /// <returns></returns>
        public ArrayList GetStuExamScore(ExamScoreInfo es, int i)
        {
            ArrayList ExamStuArr = new ArrayList();
            // i selects the time restriction as described in SqlExamSeeScore. Passing 3 yields a
            // Count(*) query with none of the column names read below, so the first field access
            // would throw; callers must pass another value.
            string sqlExamStu = SqlExamSeeScore(es, i);

            SqlDataReader drStuExam = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlExamStu);
            while (drStuExam.Read())
            {
                ExamScoreInfo ExamScore = new ExamScoreInfo();

                ExamScore.Exam_name = drStuExam["Exam_name"].ToString();
                ExamScore.Paper_name = drStuExam["Paper_name"].ToString();
                ExamScore.Person_id = drStuExam["Person_Id"].ToString();
                ExamScore.Exam_id = drStuExam["Exam_id"].ToString();
                ExamScore.year = drStuExam["year"].ToString();//学生信息
                ExamScore.Class = drStuExam["Class"].ToString();//学生信息
                ExamScore.Speciality = drStuExam["Speciality"].ToString();//学生信息
                ExamScore.Person_name = drStuExam["Person_name"].ToString();//学生信息
                ExamScore.Exam_key = drStuExam["Exam_key"].ToString();//是否已交卷
                if (ExamScore.Exam_key.Trim() == "1")
                    ExamScore.Exam_key = "已交卷";
                else
                    ExamScore.Exam_key = "未交卷";
                ExamScore.Exam_See = drStuExam["Exam_See"].ToString();//是否可查看
                if (ExamScore.Exam_See.Trim() == "1")
                    ExamScore.Exam_See = "未允许";
                else
                    ExamScore.Exam_See = "允许";
                ExamScore.Exam_Score = drStuExam["Exam_Score"].ToString();//分数
                ExamStuArr.Add(ExamScore);
            }
            drStuExam.Close();
            return ExamStuArr;
        }
        /// <summary>
        /// 获取Sql语句
        /// </summary>
        /// <param name="es">考试信息</param>
        /// <param name="i">所选择的范围</param>
        /// <returns></returns>
        public string SqlExamSeeScore(ExamScoreInfo es, int i)
        {
            // The current time is pasted into the SQL as a quoted literal in the sortable ISO 8601
            // format, unlike the parameterised queries above.
            string dt = System.DateTime.Now.ToString("s");
            string sqlExamStu = "";
            // i selects the query. 3 counts registrations of running exams, 1 lists registrations
            // of running exams, and 2 lists registrations with Exam_See 0 whose exam has ended.
            // Any other value lists all registrations.
            if (i == 3)
            {
                sqlExamStu = "select Count(*) from Exam,Person,Paper,Subject,Examstu where exam.Paper_id=Paper.Paper_id " +
                "and exam.Subject_id=Subject.Subject_id and Examstu.Person_id=Person.Person_id and Exam.Exam_id=ExamStu.exam_id " +
                "and  ('" + dt + "' between Exam_start_time and Exam_End_time)";
            }
            else
            {
                sqlExamStu = "select exam.Exam_id,Person.Person_Id,Exam_key,Exam_See,Person.name as Person_name,Speciality,year,class," +
                       "Exam_name,Subject.name as Subject_name,Paper_name,Exam_score from Exam,Person,Paper,Subject,Examstu where " +
                       "exam.Paper_id=Paper.Paper_id and exam.Subject_id=Subject.Subject_id and Examstu.Person_id=Person.Person_id " +
                       "and Exam.Exam_id=ExamStu.exam_id";

                // Example: at 10:30, an exam running from 10:00 to 11:00 passes filter 1 and fails
                // filter 2. After 11:00 it fails filter 1 and passes filter 2 only for
                // registrations still at Exam_See 0.
                if (i == 1)
                    sqlExamStu += " and  ('" + dt + "' between Exam_start_time and Exam_End_time)";
                if (i == 2)
                    sqlExamStu += " and Exam_See=0 and  '" + dt + "'>Exam_End_time";
            }
            // Each non-empty field of es adds an equality clause with its value quoted through
            // SqlText. Null and empty both mean no filter.
            if (es.Class != null && es.Class != "")
            {
                sqlExamStu += " and class='" + SqlText(es.Class) + "'";
            }//班级
            if (es.year != null && es.year != "")
                sqlExamStu += " and year='" + SqlText(es.year) + "'";
            if (es.Speciality != null && es.Speciality != "")
                sqlExamStu += " and Speciality='" + SqlText(es.Speciality) + "'";
            if (es.Person_id != null && es.Person_id != "")
                sqlExamStu += " and Person.Person_id='" + SqlText(es.Person_id) + "'";
            if (es.Subject_id != null && es.Subject_id != "")
                sqlExamStu += " and Exam.Subject_id='" + SqlText(es.Subject_id) + "'";
            if (es.Exam_id != null && es.Exam_id != "")
                sqlExamStu += " and Exam.Exam_id='" + SqlText(es.Exam_id) + "'";
            // ORDER BY is left off the count form because an aggregate query without GROUP BY
            // cannot be ordered by Examstu.Exam_id.
            if (i != 3)
            {
                sqlExamStu += " order by Examstu.Exam_id Desc";
            }
            return sqlExamStu;
        }

        /// <summary>
        /// 获取考试成绩表
        /// </summary>
        /// <param name="es">考试信息</param>
        /// <returns></returns>
        public DataTable GetExamScoreTable(ExamScoreInfo es)
        {
            // Runs the same query as GetStuExamScore(es) but returns the raw DataTable, so
            // Exam_key and Exam_See keep their stored codes instead of display labels.
            string Sql = SqlExamSeeScore(es);
            DataSet ds = SqlHelper.ExecuteDataset(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, Sql);
            return ds.Tables[0];
        }
        public string SqlExamSeeScore(ExamScoreInfo es)
        {
            // Same select and filters as SqlExamSeeScore(es, i) with no time restriction, always
            // ordered with the highest exam id first.
            string sqlExamStu = "select exam.Exam_id,Person.Person_Id,Exam_key,Exam_See,Person.name as Person_name,Speciality,year,class," +
                "Exam_name,Subject.name as Subject_name,Paper_name,Exam_score from Exam,Person,Paper,Subject,Examstu where " +
                "exam.Paper_id=Paper.Paper_id and exam.Subject_id=Subject.Subject_id and Examstu.Person_id=Person.Person_id " +
                "and Exam.Exam_id=ExamStu.exam_id";

            if (es.Class != null && es.Class != "")
            {
                sqlExamStu += " and class='" + SqlText(es.Class) + "'";
            }//班级
            if (es.year != null && es.year != "")
                sqlExamStu += " and year='" + SqlText(es.year) + "'";
            if (es.Speciality != null && es.Speciality != "")
                sqlExamStu += " and Speciality='" + SqlText(es.Speciality) + "'";
            if (es.Person_id != null && es.Person_id != "")
                sqlExamStu += " and Person.Person_id='" + SqlText(es.Person_id) + "'";
            if (es.Subject_id != null && es.Subject_id != "")
                sqlExamStu += " and Exam.Subject_id='" + SqlText(es.Subject_id) + "'";
            if (es.Exam_id != null && es.Exam_id != "")
                sqlExamStu += " and Exam.Exam_id='" + SqlText(es.Exam_id) + "'";

            sqlExamStu += " order by Examstu.Exam_id Desc";
            return sqlExamStu;
        }
        public string SqlExamSeeScoreCount(ExamScoreInfo es)
        {
            // Count form of SqlExamSeeScore(es) with the same filters and no ordering, so running
            // it as a scalar gives the number of rows the listing would return.
            string sqlExamStu = "select count(*) from Exam,Person,Paper,Subject,Examstu where exam.Paper_id=Paper.Paper_id " +
             "and exam.Subject_id=Subject.Subject_id and Examstu.Person_id=Person.Person_id and Exam.Exam_id=ExamStu.exam_id";

            if (es.Class != null && es.Class != "")
            {
                sqlExamStu += " and class='" + SqlText(es.Class) + "'";
            }//班级
            if (es.year != null && es.year != "")
                sqlExamStu += " and year='" + SqlText(es.year) + "'";
            if (es.Speciality != null && es.Speciality != "")
                sqlExamStu += " and Speciality='" + SqlText(es.Speciality) + "'";
            if (es.Person_id != null && es.Person_id != "")
                sqlExamStu += " and Person.Person_id='" + SqlText(es.Person_id) + "'";
            if (es.Subject_id != null && es.Subject_id != "")
                sqlExamStu += " and Exam.Subject_id='" + SqlText(es.Subject_id) + "'";
            if (es.Exam_id != null && es.Exam_id != "")
                sqlExamStu += " and Exam.Exam_id='" + SqlText(es.Exam_id) + "'";
            return sqlExamStu;
        }

        /// <summary>
        /// 通过考生ID查考生的名字
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns></returns>
        public string GetSutName(string Id)
        {
            // Returns the person's name, or an empty string when the id is unknown.
            string sqlStuId = "select name from Person where Person_Id=@PersonId";
            string nameStu = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                 CommandType.Text, sqlStuId, Param("@PersonId", Id)));
            return nameStu;
        }
        /// <summary>
        /// 通过试卷Id获取考试Id
        /// </summary>
        /// <param name="PaperId">试卷Id</param>
        /// <returns></returns>
        public DataTable GetExamId(string PaperId)
        {
            // Same query as GetExamIdListByPaperId, returned as a DataTable instead of ExamInfo
            // objects.
            string sqlExamId = "select Exam_id from Exam where Paper_Id=@PaperId";
            DataSet ds = SqlHelper.ExecuteDataset(ConfigurationSettings.AppSettings["conn_Default"],
                 CommandType.Text, sqlExamId, Param("@PaperId", PaperId));
            return ds.Tables[0];
        }

        /// <summary>
        /// Builds a new array on each call because a SqlParameter can belong to only one command's
        /// collection. GetExamStat runs three commands with the same values, and reusing one array
        /// would throw. All five are sent even when a filter is empty and its clause is absent.
        /// </summary>
        private static SqlParameter[] ExamStatParams(ExamScoreInfo es)
        {
            return new SqlParameter[] { Param("@ExamId", es.Exam_id), Param("@Class", es.Class),
                Param("@Year", es.year), Param("@Speciality", es.Speciality), Param("@SubjectId", es.Subject_id) };
        }
        /// <summary>
        /// 通过考试Id获取考试参加人数、考试科目、考次、考试平均分
        /// </summary>
        /// <param name="es">考试信息</param>
        /// <returns></returns>
        public ExamStat GetExamStat(ExamScoreInfo es)
        {
            // This query always returns one row, even with no matches. In that case stuCount is 0
            // and avgScore is null, which ToString turns into an empty string. AVG skips null
            // scores while Count(*) counts every registration.
            string sqlstuCount = "select Count(*) as stuCount ,avg(Exam_score) as avgScore from Exam,Person,Subject,Examstu where " +
                  "exam.Subject_id=Subject.Subject_id and Examstu.Person_id=Person.Person_id and Exam.Exam_id=ExamStu.exam_id " +
                  "and Exam.Exam_id=@ExamId";
            string sqlExamName = "select Exam_name from Exam where Exam_id=@ExamId";
            // Pass means a score of 60 or more and fail a score below 60. Example: scores 59, 60
            // and 61 give Pass 2, NoPass 1, StuCount 3.
            string sqlpassStu = "select Count(*) as PassStuCount from Exam,Person,Subject,Examstu where exam.Subject_id=Subject.Subject_id " +
                "and Examstu.Person_id=Person.Person_id and Exam.Exam_id=ExamStu.exam_id and Exam.Exam_id=@ExamId and exam_score>='60'";
            string sqlNopassStu = "select Count(*) as NoPassStuCount from Exam,Person,Subject,Examstu where exam.Subject_id=Subject.Subject_id " +
                "and Examstu.Person_id=Person.Person_id and Exam.Exam_id=ExamStu.exam_id and Exam.Exam_id=@ExamId and exam_score<'60'";
            // Each filter is appended to all three counting queries alike, so total, pass and fail
            // cover the same students. A student with a null score is counted in the total but in
            // neither pass nor fail.
            if (es.Class != null && es.Class != "")
            {
                sqlstuCount += " and class=@Class";
                sqlpassStu += " and class=@Class";
                sqlNopassStu += " and class=@Class";
            }
            if (es.year != null && es.year != "")
            {
                sqlstuCount += " and year=@Year";
                sqlpassStu += " and year=@Year";
                sqlNopassStu += " and year=@Year";
            }
            if (es.Speciality != null && es.Speciality != "")
            {
                sqlstuCount += " and Speciality=@Speciality";
                sqlpassStu += " and Speciality=@Speciality";
                sqlNopassStu += " and Speciality=@Speciality";
            }
            if (es.Subject_id != null && es.Subject_id != "")
                {
                    sqlstuCount += " and Exam.Subject_id=@SubjectId";
                    sqlpassStu += " and Exam.Subject_id=@SubjectId";
                    sqlNopassStu += " and Exam.Subject_id=@SubjectId";
                }
            ExamStat ESL = new ExamStat();
            SqlDataReader drExamStat = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlstuCount, ExamStatParams(es));
            if (drExamStat.HasRows)
            {
                drExamStat.Read();
                ESL.AvgScore = drExamStat["avgScore"].ToString();
                // Counts go through Convert.ToInt16, so more than 32767 matching rows throws an
                // OverflowException. The same limit applies to the pass and fail counts below.
                ESL.StuCount = Convert.ToInt16(drExamStat["stuCount"].ToString());
            }
            drExamStat.Close();
            // The exam name comes from its own query, so it is filled even when the filters leave
            // no students.
            ESL.Exam_name = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                 CommandType.Text, sqlExamName, Param("@ExamId", es.Exam_id)));
            ESL.PassStuCount = Convert.ToInt16(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlpassStu, ExamStatParams(es)));
            ESL.NoPassStuCount = Convert.ToInt16(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                CommandType.Text, sqlNopassStu, ExamStatParams(es)));
            return ESL;
        }
        /// <summary>
        /// 通过题编号查出它的标准答案
        /// </summary>
        /// <param name="QuestionId">题目编号</param>
        /// <returns></returns>
        public string GetAnswer(string QuestionId)
        {
            // Returns an empty string when the question or its type is missing. If several rows
            // came back, the last one's answer would be kept.
            string Answer = "";
            string sqlAnswer = "select Answer,AnswerA,AnswerB,AnswerC,AnswerD,AnswerE,AnswerF,AnswerG,AnswerH,AnswerI,AnswerJ,AnswerK,AnswerO,Question.Type_id,type.basictype from Question,type"
                + " where Question_Id=@QuestionId and type.Type_id=Question.Type_id";
            SqlDataReader drAnswer = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"],
                 CommandType.Text, sqlAnswer, Param("@QuestionId", QuestionId));
            while (drAnswer.Read())
            {
                // Type 1 answers are lowercased. Types other than 1 and 2 keep the stored answer
                // unchanged, including its case.
                if (drAnswer["basictype"].ToString() == "1")
                    Answer = drAnswer["Answer"].ToString().ToLower();
                else if (drAnswer["basictype"].ToString() == "2")
                {
                    string ans = "";
                    // For multiple choice, each option flagged "1" adds its letter in a, b, c, d
                    // ... k, o order. Example: A and C flagged gives "ac". No flags gives "".
                    if (drAnswer["AnswerA"].ToString() == "1")
                        ans = "a";
                    if (drAnswer["AnswerB"].ToString() == "1")
                        ans += "b";
                    if (drAnswer["AnswerC"].ToString() == "1")
                        ans += "c";
                    if (drAnswer["AnswerD"].ToString() == "1")
                        ans += "d";
                    // Only E to K and O are checked after D; the query reads no L, M or N columns,
                    // so those letters never appear.
                    foreach (char c in "EFGHIJKO")
                        if (drAnswer["Answer" + c].ToString() == "1")
                            ans += char.ToLower(c);
                    Answer = ans;
                }
                else
                    Answer = drAnswer["Answer"].ToString();
            }
            drAnswer.Close();
            return Answer;
        }
        /// <summary>
        /// Appends FileName directly to the FileDownLoadPath setting, so the setting must already
        /// end with a path separator. If GetResponse receives an error status, such as a missing
        /// file, it throws a WebException before anything is written to the page.
        /// </summary>
        public void DownLoadFile(string FileName, System.Web.UI.Page page)
        {
            //定义下载文件路径变量  
            string fileUrl = System.Configuration.ConfigurationSettings.AppSettings["FileDownLoadPath"] + FileName;

            //定义远程请求对象，以确定物理文件是否存在于服务器端。  
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(fileUrl);
            //响应的请求  
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            //读取文件流  
            System.IO.Stream fileStream = httpWebResponse.GetResponseStream();

            //声明了每次读字节数据的速度。  
            byte[] bufferBytes = new byte[1024];
            // Copies up to 1024 bytes per pass and writes only readLength bytes, so the final
            // partial chunk is not padded. A Read result of 0 marks the end of the stream.
            int readLength = 0;

            //循环向客户端写数据  
            try
            {
            while ((readLength = fileStream.Read(bufferBytes, 0, 1024)) > 0)
            {
                //向Web客户端写入二进制数据流。  
                page.Response.OutputStream.Write(bufferBytes, 0, readLength);
            }

            //最后关闭全部对象。  
            }
            finally
            {
            // Closing the stream and the response in finally releases the remote connection even
            // if writing to the client fails midway.
            fileStream.Close();
            httpWebResponse.Close();
            }
        }
        /// <summary>
        /// 检查考试试卷是否被使用
        /// </summary>
        /// <param name="paperid">试卷编号</param>
        /// <returns></returns>
        public bool CheckPaperUsed(string paperid)
        {
            // Returns true when no exam references the paper and false once at least one does.
            // count(Exam_name) skips rows whose name is null, so such exams do not count as uses.
            string sql = "select count(Exam_name) from Exam where Paper_id=@PaperId";
            int i = Convert.ToInt16(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"],
                 CommandType.Text, sql, Param("@PaperId", paperid)));
            if (i == 0)
                return true;
            return false;
        }
        #endregion
    }
}
