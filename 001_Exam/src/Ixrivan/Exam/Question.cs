/*
 * Base question type backed by the Exam_question table: it holds question data and its answer list
 * and filters queries by field, course and teacher. Updates and deletes keep answers and cache in
 * step with the question rows. Subclasses such as ChoiceMulti override the virtual rendering,
 * grading and answer-saving members; the defaults here render empty text, grade false and save
 * nothing. UpdateCurrentRate turns each graded attempt into a running correct rate that blends
 * BaseRate with observed results, and GetRandomPaperItem picks questions by that rate.
 */
namespace Ixrivan.Exam {
    using System.Collections;
    using System.Data;
    using System.Text;
    using Ixrivan.Application;
    using Ixrivan.DB;
    using Ixrivan.DB.KType;
    using Ixrivan.Exam.Application;

    //试题的基本类
    public class Question:Table {
        protected int _courseID;
        protected string _title;
        protected Field _field;
        protected bool _visible;
        protected int _xOrder;
        protected int _categoryID;
        protected int _record;
        protected int _right;
        protected decimal _baseRate;
        protected decimal _currentRate;
        protected Permutation _permutation;
        protected PaperItem _paperItem;
        /// <summary>
        /// Filled through AddAnswer, which also points each answer's Question back at this one.
        /// </summary>
        public ArrayList _answers = new ArrayList();

        public Question() {
            _objectName = "Exam_question";
            _order = "visible DESC, xorder";
        }

        public Question(Question question) {
            QuestionCopy(question);
        }

        /// <summary>
        /// Copies only the table metadata, so subclass constructors can take over a loaded
        /// question's table settings.
        /// </summary>
        protected void QuestionCopy(Question question) {
            _objectName = question._objectName;
            _order = question._order;
            _columns = question._columns;
        }

        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Write-only; UpdateData passes the value to the update as the _field parameter.
        /// </summary>
        public Field Field {
            set { _field = value; }
        }

        public int CourseID {
            get { return _courseID; }
            set { _courseID = value; }
        }

        public bool Visible {
            get { return _visible; }
            set { _visible = value; }
        }

        public int XOrder {
            get { return _xOrder; }
            set { _xOrder = value; }
        }

        public int CategoryID {
            get { return _categoryID; }
            set { _categoryID = value; }
        }

        public int Record {
            get { return _record; }
            set { _record = value; }
        }

        public int Right {
            get { return _right; }
            set { _right = value; }
        }

        public decimal BaseRate {
            get { return _baseRate; }
            set { _baseRate = value; }
        }

        public decimal CurrentRate {
            get { return _currentRate; }
            set { _currentRate = value; }
        }

        public Permutation Permutation {
            get { return _permutation; }
            set { _permutation = value; }
        }

        public PaperItem PaperItem {
            set { _paperItem = value; }
        }

        public void AddAnswer(Answer Answer) {
            _answers.Add(Answer);
            Answer.Question = this;
        }

        public DataView GetData(int ID) {
            string filter = "id=" + ID;
            return GetData(filter);
        }

        public DataView GetData(Field field) {
            string filter = "field=" + (int)field;
            return GetData(filter);
        }

        /// <summary>
        /// The extra filter is joined with "and" only when it is non-empty.
        /// </summary>
        public DataView GetData(Field field, string filter) {
            string condition = "field=" + (int)field;
            if(filter != "") {
                condition += " and " + filter;
            }
            return GetData(condition);
        }

        public DataView GetData(Field field, string filter, string uid) {
            string condition = "field=" + (int)field;
            if(filter != "") {
                condition += " and " + filter;
            }
            return GetData(condition, uid);
        }

        public DataView GetAnswerData() {
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("ID", typeof(int)));
            table.Columns.Add(new DataColumn("Title", typeof(string)));
            table.Columns.Add(new DataColumn("IsAnswer", typeof(bool)));
            table.Columns.Add(new DataColumn("XOrder", typeof(int)));
            DataRow row;
            foreach(Answer answer in _answers) {
                row = table.NewRow();
                row[0] = answer.ID;
                row[1] = answer.Title;
                row[2] = answer.IsAnswer;
                row[3] = answer.XOrder;
                table.Rows.Add(row);
            }
            return table.DefaultView;
        }

        public virtual void UpdateAnswerData(Context ctx) {
        }

        public virtual ArrayList GetAnswerList() {
            return new ArrayList();
        }

        /// <summary>
        /// The field goes into the context as _field before the base update. The subclass then
        /// saves its answers from the same context, and the cached question is cleared last.
        /// </summary>
        public void UpdateData(Context ctx) {
            ctx.SetParameter("_field", (int)_field);
            UpdateDataAt(ctx, _ID);
            UpdateAnswerData(ctx);
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("question", _ID);
        }

        /// <summary>
        /// Deletes the question row, then its answers, then that question's cache entry.
        /// </summary>
        public override void DeleteDataAt(int ID) {
            base.DeleteDataAt(ID);
            Answer answer = (Answer)GetObject.GetObj("answer");
            answer.DeleteDataByQuestion(ID);
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("question", ID);
        }

        /// <summary>
        /// Entries are cast to int, so IDList must hold boxed ints. Answers are deleted per
        /// question first, then all question rows go in one statement, and the whole question cache
        /// is cleared; an empty list does nothing.
        /// </summary>
        public override void DeleteDataAt(ArrayList IDList) {
            if(IDList.Count > 0) {
                Answer answer = (Answer)GetObject.GetObj("answer");
                Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
                StringBuilder execstr = new StringBuilder();
                StringBuilder IDs = new StringBuilder();
                for(int i = 0;i < IDList.Count;i++) {
                    if(i > 0) {
                        IDs.Append(",");
                    }
                    IDs.Append(IDList[i]);
                    answer.DeleteDataByQuestion((int)IDList[i]);
                }
                execstr.AppendFormat("delete from {0} where id in({1})", _objectName, IDs);
                db.Execute(execstr.ToString());
                //清除试题对象集的缓存
                SystemCache syscache = SystemCache.GetCache();
                syscache.ClearCache("question");
            }
        }

        /// <summary>
        /// Returns the first answer with a matching ID, or null when none matches.
        /// </summary>
        public Answer GetAnswer(int ID) {
            foreach(Answer answer in _answers) {
                if(ID == answer.ID) {
                    return answer;
                }
            }
            return null;
        }

        /// <summary>
        /// Limits results to visible questions of the item's field whose teacher is the current
        /// admin user. It also limits to the paper's course when that ID is not 0, and to filter
        /// when it is non-empty. item.Paper must be set.
        /// </summary>
        public DataView GetDataByPaperItem(PaperItem item, string filter) {
            string condition = "visible=1" + " and field=" + ((int)item.Field).ToString()
                + " and teacherid=" + UserManager.GetAdminContext().UID; //添加教师控制
            if(item.Paper.Course.ID != 0) {
                condition += " and courseid=" + item.Paper.Course.ID;
            }
            if(filter != "") {
                condition += " and " + filter;
            }
            return GetData(condition);
        }

        public virtual string ToHtml(bool showanswer) {
            return "";
        }

        public virtual string ToHtml(ArrayList AnswerList) {
            return "";
        }

        public virtual string ToHtmlEx(ArrayList AnswerList) {
            return "";
        }

        public virtual bool CheckAnswer(Context ctx, XmlDoc xml) {
            return false;
        }

        /// <summary>
        /// record is raised in its own statement first, so the rate below already counts this
        /// attempt. In the second statement [right] still reads its old value, hence the explicit
        /// +1. RateWeight acts as that many prior attempts at BaseRate. Example: weight 10,
        /// BaseRate 60 and 3 right out of 4 beforehand: a right answer gives (600 + 400) / (10 +
        /// 5), and a wrong one gives (600 + 300) / 15 = 60.
        /// </summary>
        public void UpdateCurrentRate(bool Right) {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            int rateweight = (int)new KInteger().ToObject(GetObject.GetConfigValue("RateWeight"));
            db.Execute("update Exam_Question set record=isnull(record,0)+1 where id=" + _ID);
            string execstr = "update Exam_Question set ";
            if(Right) {
                execstr += "[right]=isnull([right],0)+1,";
                execstr += "CurrentRate=(BaseRate*" + rateweight + "+(isnull([right],0)+1)*100)/(" + rateweight + "+isnull(record,0))";
            } else {
                execstr += "CurrentRate=(BaseRate*" + rateweight + "+isnull([right],0)*100)/(" + rateweight + "+isnull(record,0))";
            }
            execstr += " where id=" + _ID;
            db.Execute(execstr);
        }

        /// <summary>
        /// Title and answer text pass through UBB.UBBToHTML before being placed into markup.
        /// </summary>
        protected string FormatHtmlString(string str) {
            return UBB.UBBToHTML(str);
        }
    }
}
