/*
 * Represents one student's entry in an exam. It combines the exam's id, name, key and
 * answer-visibility setting with the student's id, name, class, year, speciality, login id and
 * score. Every property just stores and returns its backing field.
 */
namespace Exam.Modules.DAL
{
	/// <summary>
	/// ExamstuInfo 的摘要说明。
	/// </summary>
	public class ExamstuInfo
	{
		/// <summary>
		/// User_id is kept separately from Person_id, and nothing here links the two values.
		/// </summary>
		public string User_id
		{
			get
			{
				return this._User_id;
			}
			set
			{
				this._User_id=value;
			}
		}
		/// <summary>
		/// The score is a string, so it is not checked or converted here.
		/// </summary>
		public string Exam_Score//考试的分数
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
		public string Exam_key //考试密钥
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
		/// <summary>
		/// The visibility setting is a free string, and this class fixes no set of allowed values.
		/// </summary>
		public string Exam_See//考试完毕后是否能看学生的答题情况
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
		public string Speciality//学生的专业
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
		public string Class//学生的班级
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
		public string year//学生的年纪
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
		public string Person_name//学生的姓名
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
		/// <summary>
		/// Examstu_id and Exam_id are ints and start at 0; every other property is a string that
		/// stays null until set.
		/// </summary>
		public int Examstu_id//考试学生的ID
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
		public int Exam_id//考试的ID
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
		public string Person_id//学生的ID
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
		public ExamstuInfo()
		{
		}
		private int _Examstu_id;//考试学生的ID
		private int _Exam_id;//考试的ID
		private string _Person_id;//学生的ID
		private string _Person_name;//学生的姓名
		private string _Speciality;//学生的专业
		private string _User_id;
		private string _Class;//学生的班级
		private string _year;//学生的年纪
		private string _Exam_name;//考试的名称
		private string _Exam_key;//考试密钥
		private string _Exam_See;//考试完毕后是否能看学生的答题情况
		private string _Exam_Score;//考试的分数
	}
}
