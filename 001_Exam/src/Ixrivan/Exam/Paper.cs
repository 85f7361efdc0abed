/*
 * A paper is a row in Exam_paper together with its in-memory PaperItem children, its course and
 * its exam flow. GetData(string,string) builds the listing query with course and teacher names,
 * and the delete overrides also remove each paper's items through PaperItem.DeleteDataByPaper
 * before clearing the "paper" cache. GetPaperItems handles the fixed items first, accumulating how
 * far their questions' CurrentRate lies from _destination, then hands that running total to each
 * random item when it picks its questions. It returns the items in their original order.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using Ixrivan.Application;
using Ixrivan.Exam.Application;
using Ixrivan.DB;

namespace Ixrivan.Exam {	
	public class Paper: Table {		
        private Course _course;
		private string _title;
		private int _examTime;
		private bool _isListening;
		private string _mediaSrc;
		private bool _visible;
		private int _xOrder;
		private int _pointSystem;
		private int _destination;
        private string _depid;
        private string _processid;
       
		private ExamFlow _examFlow;
		/// <summary>
		/// Items in insertion order; AddPaperItem also sets each item's Paper back reference.
		/// </summary>
		private ArrayList _paperItems = new ArrayList();

		public Paper() {
			_objectName = "Exam_paper";
			_order ="xorder";
		}

		public Paper(Paper paper) {
			_objectName = paper._objectName;
			_order = paper._order;
			_columns=paper._columns;
		}
	  	  
		public string Title {
			get {
				return _title;
			}
			set {
				_title = value;
			}
		}
	  
		public int ExamTime {
			get {
				return _examTime;
			}
			set {
				_examTime = value;
			}
		}
	  
		public bool IsListening {
			get {
				return _isListening;
			}
			set {
				_isListening = value;
			}
		}
	  
		public string MediaSrc {
			get {
				return _mediaSrc;
			}
			set {
				_mediaSrc = value;
			}
		}
	  
		public bool Visible {
			get {
				return _visible;
			}
			set {
				_visible = value;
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
	  
		public int PointSystem {
			get {
				return _pointSystem;
			}
			set {
				_pointSystem = value;
			}
		}
	  
		public int Destination {
			get {
				return _destination;
			}
			set {
				_destination = value;
			}
		}
	  
		public ExamFlow ExamFlow {
			get {
				return _examFlow;
			}
			set {
				_examFlow = value;
			}
		}

	  
		public Course Course {
			get {
				return _course;
			}
			set {
				_course = value;
			}
		}

		public ArrayList PaperItems {
			get {
				return _paperItems;
			}
		}

		public void AddPaperItem(PaperItem PaperItem) {
			_paperItems.Add(PaperItem);
			PaperItem.Paper = this;
		}

        public string DepID {
            get {
                return _depid;
            }
            set {
                _depid = value;
            }
        }

        public string ProcessID {
            get {
                return _processid;
            }
            set {
                _processid = value;
            }
        }

		public override DataView GetData(string Condition,string uid) {
			Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			
			StringBuilder sb = new StringBuilder();
			ArrayList arr = new ArrayList();
            sb.AppendFormat("select b.name,a.id,a.title,case when a.courseid=0 then N'所有类型' else c.title end course,examtime,case when islistening=1 then N'是' else N'否' end as islistening, a.xorder from {0} a left join Exam_course c on a.courseid=c.id left join Exam_Users b on a.teacherid=b.id", _objectName);

			if (Condition != "") {
				sb.Append(" where "+Condition);
                if (UserManager.GetAdminContext().Permission != Permission.Admin)
                {
                    sb.Append(" and a.teacherid=@1");
                    arr.Add(uid);
                }
			} else if (UserManager.GetAdminContext().Permission != Permission.Admin)
            {
                 sb.Append(" where a.teacherid=@1");
                 arr.Add(uid);
            }

			if (_order != "") {
			   	sb.Append(" order by a."+_order);
			}
			return db.Query(sb.ToString(), arr.ToArray());
		}

		/// <summary>
		/// Runs the base update for this instance's ID, bypassing any derived override, then clears
		/// this paper's cache entry.
		/// </summary>
		public void UpdateData(Context ctx) {
			base.UpdateDataAt(ctx, _ID);
			SystemCache.GetCache().ClearCache("paper",_ID);
		}

        /// <summary>
        /// The paper row is deleted first, then its items through a PaperItem instance obtained
        /// from GetObject, and finally this paper's cache entry is cleared.
        /// </summary>
        public override void DeleteDataAt(int ID)
        {
			base.DeleteDataAt(ID);
			PaperItem paperItem = (PaperItem)GetObject.GetObj("PaperItem");
			paperItem.DeleteDataByPaper(ID);
			SystemCache.GetCache().ClearCache("paper",ID);
		}

        /// <summary>
        /// Each IDList entry must be a boxed int, as it is cast to int. The items of each paper are
        /// deleted one paper at a time inside the loop, then all papers go in one "id in(...)"
        /// statement; {3,8} gives "where id in(3,8)". An empty list does nothing, not even a cache
        /// clear.
        /// </summary>
        public override void DeleteDataAt(ArrayList IDList)
        {
			if (IDList.Count>0) {
				PaperItem paperItem = (PaperItem)GetObject.GetObj("PaperItem");
				Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
				StringBuilder sb  = new StringBuilder();
				StringBuilder sb2 = new StringBuilder();
				for (int i=0;i<IDList.Count;i++) {
					if (i>0) sb2.Append(",");
					sb2.Append(IDList[i]);
					paperItem.DeleteDataByPaper((int)IDList[i]);
				}
				sb.AppendFormat("delete from {0} where id in({1})",_objectName,sb2);
				db.Execute(sb.ToString());
				SystemCache.GetCache().ClearCache("paper");
			} 
		}
	

		/// <summary>
		/// Flattens _paperItems into a table for display; Field is stored as its int value.
		/// </summary>
		public DataView GetPaperItemData() {
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("ID", typeof (Int32)));
			dt.Columns.Add(new DataColumn("Title", typeof (String)));
			dt.Columns.Add(new DataColumn("Field", typeof (Int32)));
			dt.Columns.Add(new DataColumn("Weight", typeof (Int32)));
			dt.Columns.Add(new DataColumn("IsRandom", typeof (Boolean)));
			dt.Columns.Add(new DataColumn("XOrder", typeof (Int32)));

			DataRow dr;
			
			foreach (PaperItem paperItem in _paperItems) {
				dr = dt.NewRow();
				dr[0] = paperItem.ID;
				dr[1] = paperItem.Title;
				dr[2] = (int)paperItem.Field;
				dr[3] = paperItem.Weight;
				dr[4] = paperItem.IsRandom;
				dr[5] = paperItem.XOrder;
				dt.Rows.Add(dr);
			}
			return dt.DefaultView;
		}

		/// <summary>
		/// Linear search returning the first item whose ID matches, or null if none does.
		/// </summary>
		public PaperItem GetPaperItem(int ID) {
			foreach(PaperItem row in _paperItems) {
				if (ID == row.ID) {
					return row;
				}
			}
			return null;
		}      

        /// <summary>
        /// 获得课程代码
        /// </summary>
        public int GetCourseID()
        {
            // _course must be set before this is called.
            return _course.ID;
        }

        public string GetCourseTitle()
        {
            return _course.Title;
        }


		/// <summary>
		/// Returns the items to use in an exam, with each random item replaced by the result of its
		/// GetRandomPaperItem call, in the same order as _paperItems.
		/// </summary>
		public ArrayList GetPaperItems() {
			ArrayList arr = new ArrayList();
			ArrayList arr2 = new ArrayList();
			ArrayList arrWeight = new ArrayList();
			ArrayList arrRandom = new ArrayList();
			ArrayList arrRandom2 = new ArrayList();
			Hashtable ht = new Hashtable();
			PaperItem paperItem;
			int num;
			for (num = 0; num < _paperItems.Count; num++) {
				paperItem = (PaperItem)_paperItems[num];
				// ht maps each item's position to its ID so the original order can be rebuilt
				// after the items are processed out of order.
				ht[num] = paperItem.ID;
				if (paperItem.IsRandom)
					arrRandom.Add(paperItem);
				else
					arrWeight.Add(paperItem);
			}
			
			//排序
			PaperItem temp;
			int j, n;
			// Selection sort of the random items, largest GetDeviationWeight first: weights 1, 3,
			// 2 come out as 3, 2, 1. All random items then follow all fixed items in arrWeight.
			while (arrRandom.Count > 0) {
				temp = (PaperItem)arrRandom[0];
				j = 0;
				for (n = arrRandom.Count-1; n > 0; n--) {
					if (((PaperItem)arrRandom[n]).GetDeviationWeight()>temp.GetDeviationWeight()) {
						j = n;
						temp = (PaperItem)arrRandom[n];
					}
				}
				arrRandom.RemoveAt(j);
				arrRandom2.Add(temp);
			}
			arrWeight.AddRange(arrRandom2);

			//计算试题偏离的权重值
			decimal x = 0;
			decimal tempx;
			decimal tempWeight;
			// x is the running deviation. A fixed item adds the sum over its questions of
			// (CurrentRate - _destination), times its deviation weight: rates 85 and 90 against a
			// destination of 80 with weight 2 add (5+10)*2 = 30. A random item receives the
			// current x and reports its own deviation through tempx, which is then added. Since
			// fixed items come first, every random item sees their full total.
			foreach(PaperItem ppaperItem in arrWeight) {
				if (ppaperItem.IsRandom) {
					tempx = 0;
					arr2.Add(ppaperItem.GetRandomPaperItem(x, out tempx));
					x += tempx;
				} else {
					tempWeight = 0;
					foreach (Question question in ppaperItem.Questions) {
						tempWeight += question.CurrentRate - _destination;
					}
					x += tempWeight*ppaperItem.GetDeviationWeight();
					arr2.Add(ppaperItem);
				}				
			}
			

			// Rebuilds the original order: for each position, the first item in arr2 with the
			// recorded ID is taken. An item returned by GetRandomPaperItem therefore needs the
			// same ID as the one it replaces to appear in the result, and duplicate IDs each
			// receive that same first match.
			for (j = 0; j < ht.Count; j++) {
				foreach (PaperItem ppaperItem in arr2) {
					if ((int)ht[j] == ppaperItem.ID) {
						arr.Add(ppaperItem);
						break;
					}
				}
			}
			return arr;
		}
	}
}
