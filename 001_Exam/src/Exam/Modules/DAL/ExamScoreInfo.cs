namespace Exam.Modules.DAL
{
	/// <summary>
	/// ExamScoreInfo 的摘要说明。
	/// </summary>
	public class ExamScoreInfo
	{
		public ExamScoreInfo()
		{
		}
		/// <summary>
		/// Share of failing students in percent, held as text.
		/// </summary>
		public string Exam_ImperScore//考试成绩中属于不及格学生的所占百分比
		{
			get
			{
				return this._Exam_ImperScore;
			}
			set
			{
				this._Exam_ImperScore=value;
			}
		}
		/// <summary>
		/// Setting that controls whether answers can be viewed after the exam.
		/// </summary>
		public string Exam_See//考试是否才可以看到答案
		{
			get
			{
				return this._Exam_See;
			}
			set
			{
				this._Exam_See=value;
			}
		}

		/// <summary>
		/// Hand-in flag: "1" once the paper is handed in; the score lists put 已交卷 or 未交卷 in its place.
		/// </summary>
		public string Exam_key //考试密码
		{
			get
			{
				return this._Exam_key;
			}
			set
			{
				this._Exam_key=value;
			}
		}
		public string Speciality//专业
		{
			get
			{
				return this._Speciality;
			}
			set
			{
				this._Speciality=value;
			}
		}
		public string Class//班级
		{
			get
			{
				return this._Class;
			}
			set
			{
				this._Class=value;
			}
		}
		/// <summary>
		/// Entry year, in the form "20" plus the first two digits of the student number.
		/// </summary>
		public string year //年级
		{
			get
			{
				return this._year;
			}
			set
			{
				this._year=value;
			}
		}
		public string Person_name//学生姓名
		{
			get
			{
				return this._Person_name;
			}
			set
			{
				this._Person_name=value;
			}
		}
		public string Person_id//学生Id
		{
			get
			{
				return this._Person_id;
			}
			set
			{
				this._Person_id=value;
			}
		}
		public string Exam_Score//考试得分
		{
			get
			{
				return this._Exam_Score;
			}
			set
			{
				this._Exam_Score=value;
			}
		}
		public string Examstu_id//考试学生的Id
		{
			get
			{
				return this._Examstu_id;
			}
			set
			{
				this._Examstu_id=value;
			}
		}
		public string Exam_id//考试Id
		{
			get
			{
				return this._Exam_id;
			}
			set
			{
				this._Exam_id=value;
			}
		}

		public string Exam_name//考试的名称
		{
			get
			{
				return this._Exam_name;
			}
			set
			{
				this._Exam_name=value;
			}
		}

		public string Subject_id//课程的Id
		{
			get
			{
				return this._Subject_id;
			}
			set
			{
				this._Subject_id=value;
			}
		}

		public string Subject_name//课程的名称
		{
			get
			{
				return this._Subject_name;
			}
			set
			{
				this._Subject_name=value;
			}
		}

		public string Paper_id//试卷Id
		{
			get
			{
				return this._Paper_id;
			}
			set
			{
				this._Paper_id=value;
			}
		}

		public string Paper_name//试卷的名称
		{
			get
			{
				return this._Paper_name;
			}
			set
			{
				this._Paper_name=value;
			}
		}

		private string _Exam_id;//考试Id
		private string _Paper_id;//试卷Id
		private string _Exam_name;//考试的名称
		private string _Paper_name;//试卷的名称
		private string _Subject_id;//课程的Id
		private string _Subject_name;//课程的名称
		private string _Examstu_id;//考试学生的Id
		private string _Exam_Score;//考试得分
		private string _Exam_ImperScore;//考试成绩中属于不及格学生的所占百分比
		private string _Person_id;//学生Id
		private string _Person_name;//学生姓名
		private string _year;//年级
		private string _Class;//班级
		private string _Speciality;//专业
		private string _Exam_key;//考试密码
		private string _Exam_See;//考试是否才可以看到答案

	}
}
