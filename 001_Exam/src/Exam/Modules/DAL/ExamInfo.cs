/*
 * Holds one exam's summary for display: its id and name, the paper and subject, the start and end
 * times, and the number of students. Each value is a string read and written unchanged through a
 * property, so callers parse the times and the count themselves.
 */
namespace Exam.Modules.DAL
{
	/// <summary>
	/// ExamInfo 的摘要说明。
	/// </summary>
	public class ExamInfo
	{
		public ExamInfo()
		{
		}

		/// <summary>
		/// The count is kept as a string, so 30 is stored as "30", and an unset instance returns
		/// null.
		/// </summary>
		public string ExamStuCount//试卷考试学生的总人数
		{
			get
			{
				return this._ExamStuCount;
			}
			set
			{
				this._ExamStuCount=value;
			}
		}
		public string Papername//试卷的名字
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
		public string Subjectname//课程的名字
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
		public string Exam_id//考试的ID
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
		public string Exam_name//考试的名字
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
		public string Paper_id//试卷的ID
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
		public string Subject_id//课程的ID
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
		/// <summary>
		/// Start and end times are plain strings, and no ordering between them is enforced here.
		/// </summary>
		public string Exam_start_time //考试开始的时间
		{
			get
			{
				return this._Exam_start_time;
			}
			set
			{
				this._Exam_start_time=value;
			}
		}
		public string Exam_End_time //考试结束的时间
		{
			get
			{
				return this._Exam_End_time;
			}
			set
			{
				this._Exam_End_time=value;
			}
		}
		private string _Exam_id;//考试Id
		private string _Exam_name;//考试的名称
		private string _Paper_id;//试卷Id
		private string _Paper_name;//试卷的名称
		private string _Subject_id;//课程的Id
		private string _Subject_name;//课程的名称
		private string _Exam_start_time;//考试的开始时间
		private string _Exam_End_time;//考试的结束时间
		private string _ExamStuCount;//考试的学生数

	}
}
