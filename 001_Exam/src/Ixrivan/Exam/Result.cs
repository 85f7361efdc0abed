/*
 * Reads and writes rows of the Exam_ExamResult table through the database that DatabaseFactory
 * returns for MainHRID. A result is found either by the user, flow and paper ids given to the
 * constructor or by the row id held in the inherited _ID. SaveQuestionsToXML stores the drawn
 * question ids as XML in the Questions column. SubmitExamPaper writes the score, the time and a
 * backup file name and marks the row finished, while SetResultFinished only sets the finished
 * flag. GetData lists results joined with paper, course, student and teacher names, and it keeps
 * only one teacher's rows unless the admin context has Admin permission.
 */
using System;
using System.Data;
using System.Web;
using System.Text;
using System.Xml;
using System.Collections;
using Ixrivan.DB;
using Ixrivan.Exam.Application;
using Ixrivan.Application;

namespace Ixrivan.Exam
{
    public class Result : Table
    {
        private int _uid;
        private int _paperID;
        private int _flowID;
        private decimal _score;
        private int _examTime;
        private DateTime _startTime;
        private bool _finished;
        private string _resultPath;
        //保存从xml文件中读取的内容
        private string _questions;
        private ArrayList _paperitems;
        private string _locationtitle;
        private int _teacherid;//添加教师ID
     

        /// <summary>
        /// The argument order is user, flow, paper. SetResultFinished and SaveQuestionsToXML use
        /// these ids to find their rows, and SubmitExamPaper uses them in the backup file name.
        /// </summary>
        public Result(int UID, int FlowID, int PaperID)
        {
            _uid = UID;
            _paperID = PaperID;
            _flowID = FlowID;
            _objectName = "Exam_ExamResult";
            _order = "id desc";
        }

        /// <summary>
        /// Leaves the user, flow and paper ids at 0 with no way to set them, so the id-based
        /// updates then match userid=0, flowid=0 and paperID=0.
        /// </summary>
        public Result() 
        {
            _objectName = "Exam_ExamResult";
            _order = "id desc";
        }
        //设置用户的成绩
        
        public decimal Score
        {
            set
            {
                _score = value;
            }
        }
//添加教师Id
        public int TeacherId
        {
            get
            {
                return _teacherid;


            }
            set
            {
                _teacherid = value;
            }
        }
        public int ExamTime
        {
            set
            {
                _examTime = value;
            }
        }

        public string LocationTitle
        {
            get { return _locationtitle; }
            set { _locationtitle = value; }
        }
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        public bool Finished
        {
            get
            {
                return _finished;
            }

            set
            {
                _finished = value;
            }
        }
       

        public string ResultPath
        {
            get
            {
                return _resultPath;
            }
            set
            {
                _resultPath = value;
            }
        }

        public string Questions
        {
            get
            {
                return _questions;
            }
            set
            {
                _questions = value;
            }
        }

        public ArrayList PaperItems
        {
            get
            {
                return _paperitems;
            }
            set
            {
                _paperitems = value;
            }
        }
        /// <summary>
        /// 变更当前用户在对当前试卷，当前流程下的finished属性
        /// </summary>
        public void SetResultFinished()
        {
            Database database = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            // Every row matching this user, flow and paper is set finished, not just one.
            database.Execute(string.Format("update Exam_ExamResult set finished=1 where userid={0} and flowid={1} and paperID={2}", _uid, _flowID, _paperID));
            // The local flag changes only after Execute returns, so it stays false if the update
            // throws.
            _finished = true;
        }
               /// <summary>
        /// 获取测试成绩
        /// </summary>
        /// <param name="Condition"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public override DataView GetData(string Condition, string uid)
        {
            Database dataBase = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            int teacherId;
            // A uid that doesn't parse leaves teacherId at 0, so a non-admin query then filters on
            // r.teacherid=0.
            int.TryParse(uid, out teacherId);
            StringBuilder sqlsb = new StringBuilder();
            //修改sql查询语句，添加教师ID
            sqlsb.Append("select s.name collate SQL_Latin1_General_CP1_CI_AS as tname ,r.id,u.name,u.uid,p.title,case when p.courseid=0 then N'所有类型' else c.title end course,r.score,r.scoreself,r.examtime,r.startTime,case when r.finished=1 then N'已结束' else N'未完成' end finished from Exam_ExamResult r left join Exam_Paper p on r.paperid=p.id left join Exam_course c on p.courseid = c.id left join Exam_users u on r.userid=u.id left join Exam_users s on r.teacherid=s.id where r.userid in (select id from Exam_Users)");
            // Both branches add the same teacher filter for non-admins. The only difference is
            // whether the caller's condition is appended first, so admins see every teacher's
            // results.
            if (Condition != "")
            {
                sqlsb.Append(" and " + Condition);//如果是按条件搜索
                //如果用户不是系统管理员，添加条件，获取该老师所有考题
                if (UserManager.GetAdminContext().Permission != Permission.Admin)
                {
                    sqlsb.Append(" and r.teacherid=" + teacherId);

                }
            }
            else if (UserManager.GetAdminContext().Permission != Permission.Admin)
            {

                sqlsb.Append(" and r.teacherid=" + teacherId);
            }
            //排序
            if (_order != "")
            {
                // The sort is always applied to the result alias r, so the constructors' default
                // "id desc" becomes "order by r.id desc".
                sqlsb.Append(" order by r." + _order);
            }
            return dataBase.Query(sqlsb.ToString());
        }

        /// <summary>
        /// 获取某个成绩纪录
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public override DataView GetDataAt(int ID)
        {
            Database dataBase = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            // Returns every column of the single row with this id, not the joined names that
            // GetData gives.
            return dataBase.Query("select * from Exam_ExamResult where id="+ID);
        }


        /// <summary>
        /// Uses the list passed in, not the PaperItems property, which this method leaves
        /// untouched.
        /// </summary>
        public void SaveQuestionsToXML(ArrayList PaperItems)
        {
            XmlDoc doc = new XmlDoc();

            // Builds a Paper node holding one PaperItem node per paper item, tagged with that
            // item's ID, and under each one a Q node per question carrying the question's id.
            XmlNode Paper = doc.CreateXmlNode("Paper", "","","");
            foreach (PaperItem pi in PaperItems)
            {
                XmlNode PaperItem = doc.CreateXmlNode(Paper, "PaperItem", "ID", pi.ID.ToString(), "");
                foreach (Question q in pi.Questions)
                {
                    doc.CreateXmlNode(PaperItem, "Q", "","",q.ID.ToString());
                }
            }

            Database database = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            // The entries are added in the order of the @1 to @4 placeholders: the XML text, then
            // the user, flow and paper ids.
            ArrayList pars = new ArrayList();
            pars.Add(doc.GetXmlOutString());
            pars.Add(_uid);
            pars.Add(_flowID);
            pars.Add(_paperID);

            string sql = string.Format("update {0} set Questions=@1 where userid=@2 and flowid=@3 and paperID=@4", _objectName);
            database.Execute(sql, pars);
        }        



        /// <summary>
        /// 保存测试答案
        /// </summary>
        /// <param name="pars"></param>
        /// <param name="xml"></param>
        public void SubmitExamPaper(ArrayList pars, XmlDoc xml)
        {
            //存储试卷，便于以后申诉查询 , 用户ID_流程ID_试卷ID_日期.xml
            string fileName = string.Format("{0}_{1}_{2}_{3}.xml", _uid, _flowID, _paperID, DateTime.Now.ToString("yyyyMMddHHmm"));
            // The backup name joins user, flow and paper ids with a timestamp to the minute, for
            // example 5_2_9_ followed by yyyyMMddHHmm and .xml. Two submissions by the same user,
            // flow and paper within one minute therefore get the same name. The path is relative,
            // under ResultBak.
            xml.Save("ResultBak\\" + fileName);

            //生成SQL语句
            pars.Add(fileName);

            Database dataBase = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);

            // The row is chosen by the inherited _ID, not by user, flow and paper, so _ID must be
            // set before this call.
            string sql = string.Format("update {0} set Score=@1,examtime=@2,ResultPath=@3,Finished=1 where id={1}", _objectName, _ID);

            dataBase.Query(sql, pars);
        }
    }
}
