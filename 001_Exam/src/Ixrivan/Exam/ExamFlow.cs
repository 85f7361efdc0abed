/*
 * An exam flow is a row in Exam_examflow that groups papers through the Exam_flowitems link table
 * (flowid, paperid, xorder). The object keeps a list of paper ids filled by AddPaperID, which
 * GetFlowItemsData resolves into a display table. UpdateFlowItems and the DeleteFlowItemAt
 * overloads rewrite the link rows of the flow whose id is held in _ID, then clear the "examflow"
 * cache entry. GetData(string) joins the teacher's name from Exam_Users and restricts non-admin
 * users to their own flows.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using Ixrivan.Application;
using Ixrivan.Exam.Application;
using Ixrivan.DB;
using Ixrivan.DB.KType;

namespace Ixrivan.Exam {	
	public class ExamFlow : Table	{
		private bool _state;
		private int _xOrder;
		private string _title;
		private int _courselocation;
		private string _examreason;
		private string _examversion;
		private string _examrule;
		private string _msginfo;
		private DateTime _startdate;
		private DateTime _enddate;
		private bool _showmsg;
		private double _passscore;
		private int _teacherid;

		/// <summary>
		/// Paper ids in the order they were added; duplicates are kept.
		/// </summary>
		private ArrayList _paperIDList = new ArrayList();

		public ExamFlow() {
			_objectName = "Exam_examflow";
			_order = "xorder";
		}

		public ExamFlow(ExamFlow ExamFlow) {
			_objectName = ExamFlow._objectName;
			_order = ExamFlow._order;
			_columns = ExamFlow._columns;
		}
		
		public string Title {
			get {
				return _title;
			}
			set {
				_title = value;
			}
		}

		public int TeacherId {
			get {
				return _teacherid;
			}
			set {
				_teacherid = value;
			}
		}

	  
		public DateTime StartDate {
			get {
				return _startdate;
			}
			set {
				_startdate = value;
			}
		}
	  
		public DateTime EndDate {
			get {
				return _enddate;
			}
			set {
				_enddate = value;
			}
		}
	  
		public string MsgInfo {
			get {
				return _msginfo;
			}
			set {
				_msginfo = value;
			}
		}
	  
		public bool ShowMsg {
			get {
				return _showmsg;
			}
			set {
				_showmsg = value;
			}
		}
	  
		public string ExamVersion {
			get {
				return _examversion;
			}
			set {
				_examversion = value;
			}
		}
	  
		public double PassScore {
			get {
				return _passscore;
			}
			set {
				_passscore = value;
			}
		}
	  
		public string ExamReason {
			get {
				return _examreason;
			}
			set {
				_examreason = value;
			}
		}
	  
		public string ExamRule {
			get {
				return _examrule;
			}
			set {
				_examrule = value;
			}
		}
	  
		public int Courselocation {
			get {
				return _courselocation;
			}
			set {
				_courselocation = value;
			}
		}
	  
		public bool State {
			get {
				return _state;
			}
			set {
				_state = value;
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

		public ArrayList PaperIDList {
			get {
				return _paperIDList;
			}
		}

		public void AddPaperID(int ID) {
			_paperIDList.Add(ID);
		}

		/// <summary>
		/// Relies on the ID property of this instance, so ID must be set before calling; the update
		/// runs first and the cache entry for that id is cleared afterwards.
		/// </summary>
		public void UpdateData(Context ctx) {
			UpdateDataAt(ctx, _ID);
			SystemCache.GetCache().ClearCache("ExamFlow",_ID);
		}

        public override void UpdateDataAt(Context ctx, int ID)
        {
			Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			StringBuilder sb  = new StringBuilder();
			ArrayList arr = new ArrayList();
			sb.AppendFormat("update {0} set ",_objectName);
			int i = 0;
			string s;
			foreach (Column column in _columns) {				
                if (column.Name.ToUpper() != "TEACHERID")
                {
				if (i++>0)
				  sb.Append(",");
				sb.AppendFormat("{0}=@{1}",column.Name,i);				
				// The examversion value is stored with "Rev." in front, so 3 becomes "Rev.3". For
				// other columns, a value of "on" in any letter case, as a checked HTML checkbox
				// posts, is converted through KBit; other values go in unchanged.
				if (column.Name.ToUpper()=="EXAMVERSION")
				{				    
				  s = "Rev."+column.GetValue(ctx).ToString();
				  arr.Add(s);
				}
				else if (column.GetValue(ctx).ToString().ToUpper()=="ON")
					arr.Add(new KBit().ToObject("on"));
				else
				  arr.Add(column.GetValue(ctx));
                }
			}
			// The row id is written into the SQL text, while all column values travel as
			// parameters in arr, matched to @1..@n by position.
			sb.AppendFormat(" where id={0}",ID);
			db.Execute(sb.ToString(),arr);
			SystemCache.GetCache().ClearCache("object",_objectName);
		}


		/// <summary>
		/// Builds an in-memory table with ID, Title, Course and XOrder for each id in _paperIDList,
		/// in list order. Ids for which GetObject.GetPaper returns null are skipped, so the view
		/// can have fewer rows than the list. Each paper found must have its Course set, since its
		/// Title is read.
		/// </summary>
		public DataView GetFlowItemsData() {
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("ID", typeof (Int32)));
			dt.Columns.Add(new DataColumn("Title", typeof (String)));
			dt.Columns.Add(new DataColumn("Course", typeof (String)));
			dt.Columns.Add(new DataColumn("XOrder", typeof (Int32)));

			Paper paper;
			DataRow dr;
			
			foreach (int ID in _paperIDList) {
				paper = GetObject.GetPaper(ID);
				if (paper != null) {
					dr = dt.NewRow();
					dr[0] = paper.ID;
					dr[1] = paper.Title;
					dr[2] = paper.Course.Title;
					dr[3] = paper.XOrder;
					dt.Rows.Add(dr);
				}
			}
			return dt.DefaultView;
		}

        public override DataView GetData(string uid)
        {
            Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);

            StringBuilder sb = new StringBuilder();
            ArrayList arr = new ArrayList();
            sb.AppendFormat("select *,b.name from {0} a left join Exam_Users b on a.teacherid=b.id", _objectName);

            if (UserManager.GetAdminContext().Permission != Permission.Admin)
            {
                sb.Append(" where a.teacherid=@1");
                arr.Add(uid);
            }           

            if (_order != "")
            {
                // The sort column is appended without a table alias.
                sb.Append(" order by " + _order);
            }
            return db.Query(sb.ToString(), arr.ToArray());
        }

		/// <summary>
		/// Replaces all link rows of this flow in one batch: a delete for flowid=_ID followed by
		/// one insert per id, each with xorder 0. With _ID 2 and IDList {4,7} the text is "delete
		/// ... where flowid=2 insert ... values(2,4,0) insert ... values(2,7,0)"; an empty list
		/// only removes the existing items. Entries must be boxed ints, as the foreach casts them.
		/// </summary>
		public void UpdateFlowItems(ArrayList IDList) {
            StringBuilder sb = new StringBuilder();
            sb.Append("delete from Exam_flowitems where flowid="+_ID);

            foreach (int ID in IDList)
                sb.AppendFormat(" insert into Exam_flowitems(flowid,paperid,xorder) values({0},{1},0)", _ID, ID);  
          
			Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			db.Execute(sb.ToString());
			SystemCache.GetCache().ClearCache("examflow",_ID);
		}
		
		/// <summary>
		/// Removes the link between this flow and one paper; other flows using that paper keep
		/// their links.
		/// </summary>
		public void DeleteFlowItemAt(int ID) {
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("delete from Exam_flowitems where flowid={0} and paperid={1}",_ID,ID);
			Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			db.Execute(sb.ToString());
			SystemCache.GetCache().ClearCache("examflow",_ID);		
		}

		public void DeleteFlowItemAt(string IDList) {
			StringBuilder sb = new StringBuilder();
			StringBuilder sb2 = new StringBuilder();
			ArrayList arr = new ArrayList();
			foreach (string paperID in (IDList ?? "").Split(',')) {
				if (arr.Count > 0) sb2.Append(",");
				arr.Add(paperID.Trim());
				sb2.Append("@" + arr.Count);
			}
			sb.AppendFormat("delete from Exam_flowitems where flowid={0} and paperid in({1})",_ID,sb2);
			Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			db.Execute(sb.ToString(),arr);
			SystemCache.GetCache().ClearCache("examflow",_ID);		
		}
	}
}
