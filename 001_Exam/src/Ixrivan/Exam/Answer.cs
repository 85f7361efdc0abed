/*
 * Answer rows in the Exam_answer table are read and written through the shared Table base, sorted
 * by xorder. The insert, update and delete overrides run the base operation first and then clear
 * the "question" cache region, so cached question data is dropped whenever an answer changes.
 * InsertDataReturnID passes straight through to the base and does not clear that region.
 * GetData(int) narrows the base query to one question, and DeleteDataByQuestion removes all
 * answers of a question in a single statement.
 */
using System.Data;
using System.Collections;
using System.Text;
using Ixrivan.Application;
using Ixrivan.Exam.Application;
using Ixrivan.DB;

namespace Ixrivan.Exam {	
    public class Answer:Table {
        private Question _question;
        private string _title;
        private int _xOrder;
        private bool _isAnswer;

        public Answer() {
            _objectName = "Exam_answer";
            _order = "xorder";
        }

        /// <summary>
        /// Takes the source's table name, sort column and the same column list instance; field
        /// values such as Title and IsAnswer keep their defaults.
        /// </summary>
        public Answer(Answer answer) {
           _objectName=answer._objectName;
           _order=answer._order;
           _columns=answer._columns;
        }

        public Question Question {
            get {
                return _question;
            }
            set {
                _question = value;
            }
        }

        public string Title {
            get {
                return _title;
            }
            set {
                _title = value;
            }
        }

        public int XOrder {
            get {
                return _xOrder;
            }
            set {
                _xOrder = value;
            }
        }

        public bool IsAnswer {
            get {
                return _isAnswer;
            }
            set {
                _isAnswer = value;
            }
        }

        public override void InsertData(Context ctx) {
            base.InsertData(ctx);
            SystemCache.GetCache().ClearCache("question");
        }

        public override void UpdateDataAt(Context ctx, int ID) {
            base.UpdateDataAt(ctx, ID);
            SystemCache.GetCache().ClearCache("question");
        }

        public override int InsertDataReturnID(Context ctx) {
            return base.InsertDataReturnID(ctx);
        }

        public override void DeleteDataAt(int ID) {
            base.DeleteDataAt(ID);
            SystemCache.GetCache().ClearCache("question");
        }

        public override void  DeleteDataAt(ArrayList IDList) {
            base.DeleteDataAt(IDList);
            SystemCache.GetCache().ClearCache("question");
        }

        public DataView GetData(int QuestionID) {
            // The base GetData(string) adds the current admin's teacherid filter, so QuestionID 5
            // and UID 12 give "where QuestionID=5 and teacherid=12 order by xorder".
            string Condition = "QuestionID=" + QuestionID;            
            return GetData(Condition);
        }
        public void DeleteDataByQuestion(int QuestionID) {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            StringBuilder sb = new StringBuilder();
            // This goes straight to the database and clears no cache, unlike the delete overrides
            // above.
            sb.AppendFormat("delete from {0} where QuestionID={1}", _objectName, QuestionID);
            db.Execute(sb.ToString());
        }
    }
}
