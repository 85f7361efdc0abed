/*
 * A section of an exam paper: it holds a weight, a field, an ordered question list and, for random
 * sections, per-category question counts. The weight is spread evenly over _questionCount, which
 * AddQuestion and AddCategoryItem both raise, and GetRandomPaperItem uses that per-question weight
 * to steer random picks toward the paper's target rate. Question lists are stored as a
 * comma-separated ID string in Exam_paperitems.questions, and most writes clear "paper" entries in
 * SystemCache afterwards. GetRandomCategoryHTML renders one count box per category named category
 * plus its ID, and GetRandomCategoryString reads those boxes back.
 */
namespace Ixrivan.Exam {

    using System;
    using System.Collections;
    using System.Data;
    using System.Text;
    using Ixrivan.Application;
    using Ixrivan.DB;
    using Ixrivan.DB.KType;
    using Ixrivan.Exam.Application;

    //试题项类
    public class PaperItem : Table {
        private Paper _paper;
        private string _title;
        private Field _field;
        private int _weight;
        private string _description;
        /// <summary>
        /// Number of questions the weight is divided over. It rises by one per AddQuestion and by
        /// the count per AddCategoryItem, and nothing here lowers it.
        /// </summary>
        private int _questionCount;
        private int _itemsCount;
        private int _xOrder;
        private bool _isRandom;
        /// <summary>
        /// Comma-separated IDs of the kept questions, rewritten by both DeleteQuestionAt overloads.
        /// </summary>
        private string _questionString;

        public PaperItem() {
            _objectName = "Exam_paperitems";
            _order = "xorder";
        }

        /// <summary>
        /// Copies only table metadata from item; its title, weight, questions and other data stay
        /// unset.
        /// </summary>
        public PaperItem(PaperItem item) {
            _objectName = item._objectName;
            _order = item._order;
            _columns = item._columns;
        }

        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        public Paper Paper {
            get { return _paper; }
            set { _paper = value; }
        }

        public Field Field {
            get { return _field; }
            set { _field = value; }
        }

        public int Weight {
            get { return _weight; }
            set { _weight = value; }
        }

        public string Description {
            get { return _description; }
            set { _description = value; }
        }

        public int XOrder {
            get { return _xOrder; }
            set { _xOrder = value; }
        }

        public bool IsRandom {
            get { return _isRandom; }
            set { _isRandom = value; }
        }

        public string QuestionString {
            get { return _questionString; }
            set { _questionString = value; }
        }

        private ArrayList _questions = new ArrayList();

        public ArrayList Questions {
            get { return _questions; }
        }

        public void AddQuestion(Question Question) {
            _questions.Add(Question);
            Question.PaperItem = this;
            _questionCount++;
        }

        /// <summary>
        /// Example: weight 20 with category counts 3 and 2 added gives _questionCount 5, so each
        /// question is worth 4. With no questions the result is 0, which GetRandomPaperItem treats
        /// as no scaling.
        /// </summary>
        public decimal GetDeviationWeight() { //得到在该试题项里的试题权重
            if(_questionCount > 0) {
                return (decimal)_weight / (decimal)_questionCount;
            }
            return 0;
        }

        private ArrayList _categoryItems = new ArrayList();

        public ArrayList CategoryItems {
            get { return _categoryItems; }
        }

        /// <summary>
        /// Works on a copy of _categoryItems so that matched entries can be removed without
        /// changing the field. Each category row takes the Value of the last RandomItem in the list
        /// that equals its id, and that entry is then dropped. Categories with no matching entry
        /// show 0.
        /// </summary>
        public string GetRandomCategoryHTML() { //试题属性随机
            ArrayList items = new ArrayList();
            items.AddRange(_categoryItems);
            DataView view = ((Category)GetObject.GetObj("category")).GetData();
            StringBuilder html = new StringBuilder();
            for(int i = 0;i < view.Count;i++) {
                int value = 0;
                for(int j = items.Count - 1;j >= 0;j--) {
                    if(((RandomItem)items[j]).Equals(view[i]["id"])) {
                        value = ((RandomItem)items[j]).Value;
                        items.RemoveAt(j);
                        break;
                    }
                }
                html.AppendFormat("{0}：{1}&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;", view[i]["title"],
                     "<input type=\"text\" value=\"" + value + "\" name=\"category" + view[i]["id"].ToString() +
                    "\" class=\"textbox\" style=\"width:50px\" onfocus=\"textboxOnfocus(this);this.select();\" onblur=\"textboxOnblur(this)\" />");
            }
            return html.ToString();
        }

        /// <summary>
        /// The item's Value adds that many questions to the count the weight is split over.
        /// </summary>
        public void AddCategoryItem(RandomItem item) {
            _categoryItems.Add(item);
            _questionCount += item.Value;
        }

        /// <summary>
        /// Reads each category{id} box from the context through the integer type converter and
        /// joins id#count pairs with semicolons. Example: categories 1 and 2 with boxes 3 and 0
        /// give "1#3;2#0".
        /// </summary>
        public string GetRandomCategoryString(Context ctx) {
            StringBuilder text = new StringBuilder();
            DataView view = ((Category)GetObject.GetObj("category")).GetData();
            for(int i = 0;i < view.Count;i++) {
                if(i > 0) {
                    text.Append(";");
                }
                text.AppendFormat("{0}#{1}", view[i]["id"],
                     TypeFactoryFacade.GetTypeInt().ToObject(ctx.GetValue("category" + view[i]["id"].ToString())));
            }
            return text.ToString();
        }

        /// <summary>
        /// Builds an in-memory view of the loaded questions sorted by XOrder; nothing is read from
        /// the database.
        /// </summary>
        public DataView GetQuestionData() {
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("ID", typeof(int)));
            table.Columns.Add(new DataColumn("Title", typeof(string)));
            table.Columns.Add(new DataColumn("CategoryID", typeof(int)));
            table.Columns.Add(new DataColumn("XOrder", typeof(int)));
            DataRow row;
            foreach(Question question in _questions) {
                row = table.NewRow();
                row[0] = question.ID;
                row[1] = question.Title;
                row[2] = question.CategoryID;
                row[3] = question.XOrder;
                table.Rows.Add(row);
            }
            table.DefaultView.Sort = "xorder";
            return table.DefaultView;
        }

        /// <summary>
        /// Removes every loaded question with this ID and writes the remaining IDs to the questions
        /// column. The loop runs backwards so RemoveAt cannot shift entries still to be visited.
        /// Each kept ID is inserted at the front, so the string keeps list order: questions 5, 7
        /// and 9 with 7 deleted give "5,9".
        /// </summary>
        public void DeleteQuestionAt(int ID) {
            int j = 0;
            StringBuilder strQuestions = new StringBuilder();
            for(int i = _questions.Count - 1;i >= 0;i--) {
                if(((Question)_questions[i]).ID == ID) {
                    _questions.RemoveAt(i);
                } else {
                    if(j > 0) {
                        strQuestions.Insert(0, ",");
                    }
                    strQuestions.Insert(0, ((Question)_questions[i]).ID);
                    j++;
                }
            }
            ArrayList param = new ArrayList();
            _questionString = strQuestions.ToString();
            param.Add(_questionString);
            param.Add(_ID);
            string execstr = "update Exam_paperitems set questions=@1 where id=@2";
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            db.Execute(execstr, param);
        }

        /// <summary>
        /// Works like the single-ID overload for a whole list. Contains uses object equality, so
        /// IDList must hold boxed ints; string IDs match nothing and delete nothing.
        /// </summary>
        public void DeleteQuestionAt(ArrayList IDList) {
            int j = 0;
            StringBuilder strQuestions = new StringBuilder();
            for(int i = _questions.Count - 1;i >= 0;i--) {
                if(IDList.Contains(((Question)_questions[i]).ID)) {
                    _questions.RemoveAt(i);
                } else {
                    if(j > 0) {
                        strQuestions.Insert(0, ",");
                    }
                    strQuestions.Insert(0, ((Question)_questions[i]).ID);
                    j++;
                }
            }
            ArrayList param = new ArrayList();
            _questionString = strQuestions.ToString();
            param.Add(_questionString);
            param.Add(_ID);
            string execstr = "update Exam_paperitems set questions=@1 where id=@2";
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            db.Execute(execstr, param);
        }

        /// <summary>
        /// Stores IDList in the given order as the question list and sets IsRandom to 0, turning
        /// the item into a fixed selection. The in-memory _questions and _questionString are left
        /// unchanged. _paper must be set, because its ID picks the cache entry to clear.
        /// </summary>
        public void UpdateQuestions(ArrayList IDList) {
            StringBuilder questions = new StringBuilder();
            for(int i = 0;i < IDList.Count;i++) {
                if(i > 0) {
                    questions.Append(",");
                }
                questions.Append(IDList[i]);
            }
            ArrayList param = new ArrayList();
            param.Add(questions.ToString());
            param.Add(_ID);
            string execstr = "update Exam_paperitems set questions=@1,IsRandom=0 where id=@2";
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            db.Execute(execstr, param);
            //清除本试卷试题缓存
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("paper", _paper.ID);
        }

        /// <summary>
        /// _paper must be set, because its ID picks the cache entry cleared after the update.
        /// </summary>
        public void UpdateData(Context ctx) {
            UpdateDataAt(ctx, _ID);
            //清除试卷项目对象的缓存
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("paper", _paper.ID);
        }

        /// <summary>
        /// Clears every "paper" cache entry, not just one paper's, as the two DeleteDataAt
        /// overrides below also do.
        /// </summary>
        public override void InsertData(Context ctx) {
            base.InsertData(ctx);
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("paper");
        }

        public override int InsertDataReturnID(Context ctx) {
            int ID = base.InsertDataReturnID(ctx);
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("paper");
            return ID;
        }

        public override void DeleteDataAt(int ID) {
            base.DeleteDataAt(ID);
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("paper");
        }

        public override void DeleteDataAt(ArrayList IDList) {
            base.DeleteDataAt(IDList);
            //清除试卷项目对象集的缓存
            SystemCache syscache = SystemCache.GetCache();
            syscache.ClearCache("paper");
        }

        //删除相关试卷
        public void DeleteDataByPaper(int PaperID) {
            // Deletes every item row of the given paper in one statement, with no cache clearing.
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            StringBuilder execstr = new StringBuilder();
            execstr.AppendFormat("delete from {0} where PaperID={1}", _objectName, PaperID);
            db.Execute(execstr.ToString());
        }

        //生成答题卡
        public string GetQuestionsHTML(bool showanswer) {
            StringBuilder html = new StringBuilder();
            int i = 1;
            foreach(Question question in _questions) {
                // A Subject question gets its running number in index before it renders. Both
                // branches emit the same wrapper, numbered from 1.
                if(question.GetType() != typeof(Subject)) {
                    html.AppendFormat("<div class=\"questionitems\"><span class=\"question_title\">{0}. </span>{1}</div>", i, question.ToHtml(showanswer));
                } else {
                    ((Subject)question).index = i;
                    html.AppendFormat("<div class=\"questionitems\"><span class=\"question_title\">{0}. </span>{1}</div>", i, question.ToHtml(showanswer));
                }
                i++;
            }
            return html.ToString();
        }

        //随机产生一个试题项实例
        public PaperItem GetRandomPaperItem(decimal balance, out decimal balanceNew) {
            // Only the ID, title, description and field are copied into the new item; its
            // questions are set at the end. The incoming balance is divided by the per-question
            // weight, and the result is multiplied back on return as balanceNew.
            PaperItem pItem = new PaperItem();
            ArrayList items = new ArrayList();
            pItem._ID = _ID;
            pItem._title = _title;
            pItem._description = _description;
            pItem._field = _field;
            if(GetDeviationWeight() != 0) {
                balance /= GetDeviationWeight(); //以试题为单位的平衡表
            }
            int Destination = _paper.Destination; //题目难度
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            //随机抽取
            string text = "";
            // Both queries take up to Value random visible questions of this field and category,
            // and of the course when one is set. sqlUnder takes questions whose current rate, or
            // base rate when none is stored, is below the target; sqlOver takes the rest. Ordering
            // by NewID shuffles them.
            string randomord = " order by RandomID";
            if(_paper.Course.ID != 0) {
                text += " and courseid=" + _paper.Course.ID;
            }
            string sqlUnder = "select top {0} id,NewID() RandomID,isnull(currentRate,baseRate) Rate from Exam_question where visible=1 and field=@1 and isnull(currentRate,baseRate)<@2 and categoryid=@3" + text;
            string sqlOver = "select top {0} id,NewID() RandomID,isnull(currentRate,baseRate) Rate from Exam_question where visible=1 and field=@1 and isnull(currentRate,baseRate)>=@2 and categoryid=@3" + text;
            ArrayList param = new ArrayList();
            // Parameter order matters: @1 is the field, @2 the target rate and @3 the category ID,
            // which is added per category and removed again at index 2.
            param.Add((int)_field);
            param.Add(Destination);
            foreach(RandomItem crandom in _categoryItems) {
                param.Add(crandom.ID);
                DataTable dtUnder = db.QueryTable(string.Format(sqlUnder + randomord, crandom.Value), param);
                DataTable dtOver = db.QueryTable(string.Format(sqlOver + randomord, crandom.Value), param);
                // Picks until Value questions are taken or both pools are empty, so a category can
                // yield fewer questions than requested.
                for(int i = 0;i < crandom.Value;i++) {
                    if(dtUnder.Rows.Count <= 0 && dtOver.Rows.Count <= 0) {
                        break;
                    }
                    DataTable dt;
                    // A positive balance means earlier picks ran above the target, so the next
                    // pick comes from the lower pool; otherwise it comes from the higher one. Each
                    // choice falls back to the other pool when the preferred one is empty.
                    // Example: target 60 and balance 0 take a rate-70 question, giving balance 10,
                    // then a rate-50 one, giving balance 0.
                    if(balance > 0) {
                        dt = (dtUnder.Rows.Count > 0) ? dtUnder : dtOver;
                    } else {
                        dt = (dtOver.Rows.Count > 0) ? dtOver : dtUnder;
                    }
                    items.Add(GetObject.GetQuestion(Convert.ToInt32(dt.Rows[0]["id"])));
                    balance += Convert.ToDecimal(dt.Rows[0]["rate"]) - Destination;
                    // Removing the used row keeps the same question from being drawn twice within
                    // this category.
                    dt.Rows.RemoveAt(0);
                }
                param.RemoveAt(2);
            }
            balanceNew = balance * GetDeviationWeight();
            //试卷随机题目设置：开启时，试题随机排序；关闭时固定按照题型进行排序
            bool isRandom = (bool)new KBit().ToObject(GetObject.GetConfigValue("RandomCategory"));
            // When the RandomCategory setting is on, the picked questions are shuffled; otherwise
            // they stay grouped in category order.
            if(isRandom) {
                pItem._questions = RadomArraylist(items);
            } else {
                pItem._questions = items;
            }
            return pItem;
        }

        /// <summary>
        /// Moves a randomly chosen element at each step until list is empty, so the caller's list
        /// ends up empty.
        /// </summary>
        private ArrayList RadomArraylist(ArrayList list) {
            Random r = new Random();
            ArrayList alist = new ArrayList();
            if(list.Count > 0) {
                do {
                    int radom = r.Next(list.Count);
                    alist.Add(list[radom]);
                    list.RemoveAt(radom);
                } while(list.Count > 0);
            }

            return alist;
        }
    }
}
