/*
 * Table is the base for the exam entities. Each subclass sets the database table name and sort
 * column, registers Column objects, and inherits generic select, insert, update and delete
 * statements built from them. Values come from the request Context through Column.GetValue, and
 * the registration order of the columns fixes the order of the @1..@n parameters. The teacherid
 * column is treated specially: it is filled with the current admin's UID on insert, skipped on
 * update, and used to filter reads to one teacher. Each base write clears the "object" cache entry
 * for the table name.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using Ixrivan.Cache;
using Ixrivan.Application;
using Ixrivan.Exam.Application;
using Ixrivan.DB;

namespace Ixrivan.Exam {
    public abstract class Table: ICachable {
        /// <summary>
        /// An empty value means no ORDER BY clause is added.
        /// </summary>
        protected string _order = "";
        protected string _filter = "";
        /// <summary>
        /// Columns in registration order; insert and update emit them in this order.
        /// </summary>
        protected ArrayList _columns = new ArrayList();
        protected int _ID;
        protected string _objectName;
        protected Hashtable ColumnValues;

        protected Table() {
        }

        public int ID {
            get {
                return _ID;
            }
            set {
                _ID = value;
            }
        }

        public string ObjectName {
            get {
                return _objectName;
            }
        }

        /// <summary>
        /// A column already in the list, as judged by Contains, is ignored; otherwise its Table is
        /// pointed back at this instance and it is appended.
        /// </summary>
        public void AddColumn(Column column) {
            if (!_columns.Contains(column)) {
                column.Table = this;
                _columns.Add(column);
            }
        }

        public virtual DataView GetData() {
            // Uses the current admin's UID through the two-argument overload, so a subclass
            // override of that overload, such as the one in Paper, decides what is returned.
            return GetData("", UserManager.GetAdminContext().UID.ToString());
        }      

        /// <summary>
        /// Condition is raw SQL placed after "where", and the current admin's UID is written into
        /// the text: "id=5" with UID 12 gives "select * from Exam_course where id=5 and
        /// teacherid=12 order by xorder". An empty condition gives just "where teacherid=12". There
        /// is no admin exemption here, unlike the ExamFlow and Paper overrides.
        /// </summary>
        public virtual DataView GetData(string Condition) {
                     
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select * from {0}", _objectName);

            if (Condition != "") {
                sb.Append(" where "+Condition);                
                //老师的权限  
                sb.Append(" and teacherid=" + UserManager.GetAdminContext().UID);                
            } else {                
                sb.Append(" where teacherid=" + UserManager.GetAdminContext().UID);                
            } 

            if (_order != "") {
                sb.Append(" order by " + _order);
            }
            return db.Query(sb.ToString());
        }

        public virtual DataView GetData(string Condition,string uid){

            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("select * from {0}", _objectName);

            if (Condition != "") {
                sb.Append(" where " + Condition);
                sb.Append(" and teacherid=@1");
            } else {
                sb.Append(" where teacherid=@1");
            }

            if (_order != "") {
                sb.Append(" order by " + _order);
            }
            return db.Query(sb.ToString(), uid);

        }

      

        public virtual DataView GetDataAt(int ID) {
            // Goes through the virtual one-argument GetData, so a subclass override of that
            // overload handles this call.
            string Condition = "id=" + ID;
            return GetData(Condition);
        }

        public virtual void InsertData(Context ctx) {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);

            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            ArrayList arr = new ArrayList();
            int i = 0;
            foreach (Column column in _columns) {
                if (i++ > 0) {
                    sb1.Append(",");
                    sb2.Append(",");
                }
                if (column.Name.ToUpper() == "RIGHT") //用关键字命名的字段添加[]
                    sb1.Append("[" + column.Name + "]");
                else
                    sb1.Append(column.Name);
                sb2.Append("@" + i);

                if (column.Name.ToUpper() == "TEACHERID") arr.Add(UserManager.GetAdminContext().UID);
                else
                    arr.Add(column.GetValue(ctx));

            }
            sb.AppendFormat("insert into {0}({1}) values({2})", _objectName, sb1, sb2);
            db.Execute(sb.ToString(),arr);
            SystemCache.GetCache().ClearCache("object",_objectName);
        }

        /// <summary>
        /// Same statement as InsertData, except that an empty baserate value is inserted as "0".
        /// The new id comes from db.ExecuteReturnID, given a sequence name of "SEQ_" plus the table
        /// name, such as "SEQ_Exam_paper".
        /// </summary>
        public virtual int InsertDataReturnID(Context ctx) {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);

            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            ArrayList arr = new ArrayList();
            int i = 0;
            foreach (Column column in _columns) {
                if (i++ > 0) {
                    sb1.Append(",");
                    sb2.Append(",");
                }
                if (column.Name.ToUpper() == "RIGHT") //用关键字命名的字段添加[]
                    sb1.Append("[" + column.Name + "]");
                else
                    sb1.Append(column.Name);
                sb2.Append("@" + i);
                
				if (column.Name.ToUpper()=="TEACHERID") arr.Add(UserManager.GetAdminContext().UID);
                else if (column.Name.ToUpper() == "BASERATE" && column.GetValue(ctx).ToString()=="") 
                    arr.Add("0");
				else
                    arr.Add(column.GetValue(ctx));

            }
            sb.AppendFormat("insert into {0}({1}) values({2})", _objectName, sb1, sb2);
            int ID= db.ExecuteReturnID(sb.ToString(), "SEQ_" + _objectName, arr);
            SystemCache.GetCache().ClearCache("object",_objectName);
            return ID;
        }

        /// <summary>
        /// The set list skips teacherid, so the owner is never changed, and placeholders count only
        /// the included columns. Column names are written unbracketed here, unlike the insert
        /// methods. The row id is written into the text, and values travel in arr.
        /// </summary>
        public virtual void UpdateDataAt(Context ctx, int ID) {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            StringBuilder sb = new StringBuilder();
            ArrayList arr = new ArrayList();
            sb.AppendFormat("update {0} set ", _objectName);
            int i = 0;
            foreach (Column column in _columns) {
                if (column.Name.ToUpper() != "TEACHERID") {
                    if (i++ > 0)
                        sb.Append(",");
                    sb.AppendFormat("{0}=@{1}", column.Name, i);
                    if (column.Name.ToUpper() == "TEACHERID") arr.Add(UserManager.GetAdminContext().UID);
                    else
                        arr.Add(column.GetValue(ctx));
                }
            }
            sb.AppendFormat(" where id={0}", ID);
            db.Execute(sb.ToString(),arr);
            SystemCache.GetCache().ClearCache("object",_objectName);
        }

       

        /// <summary>
        /// Deletes one row from this table only; subclasses such as Paper add deletes of dependent
        /// rows.
        /// </summary>
        public virtual void DeleteDataAt(int ID) {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("delete from {0} where id={1}", _objectName, ID);
            db.Execute(sb.ToString());
            SystemCache.GetCache().ClearCache("object",_objectName);
        }

        /// <summary>
        /// Joins the ids with commas, so {3,8} gives "delete from T where id in(3,8)". An empty
        /// list executes nothing and clears no cache.
        /// </summary>
        public virtual void DeleteDataAt(ArrayList IDList) {
            if (IDList.Count > 0) {
                Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);   
                StringBuilder sb = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                for (int i = 0; i < IDList.Count; i++) {
                    if (i > 0) sb2.Append(",");
                    sb2.Append(IDList[i]);
                }
                sb.AppendFormat("delete from {0} where id in({1})", _objectName, sb2);
                db.Execute(sb.ToString());
                SystemCache.GetCache().ClearCache("object",_objectName);
            } 
        }

        /// <summary>
        /// Binds the rows returned by GetData(), so the grid shows what the current admin's query
        /// returns.
        /// </summary>
        public void BindControl(System.Web.UI.WebControls.GridView control) {
            control.DataSource = GetData();
            control.DataBind();
        }

    }
}
