/*
 * Carries one exam's statistics: id and name, the student count and the pass and fail counts as
 * ints, and the average score as a string. Each sits behind a plain get/set property with no
 * checks.
 */
namespace Exam.Modules.DAL
{
	/// <summary>
	/// ExamStat 的摘要说明。
	/// </summary>
	public class ExamStat
	{
		public ExamStat()
		{
			
		}
		public int NoPassStuCount//考试成绩中属于不及格名单
		{
			get
			{
				return _NoPassStuCount;
			}
			set
			{
				_NoPassStuCount=value;
			}
		}
		public int PassStuCount//考试成绩中属于及格名单
		{
			get
			{
				return _PassStuCount;
			}
			set
			{
				_PassStuCount=value;
			}
		}
		public int StuCount//考试的学生数
		{
			get
			{
				return _StuCount;
			}
			set
			{
				_StuCount=value;
			}
		}
		/// <summary>
		/// The average is a string, so whoever sets it fixes its rounding and format.
		/// </summary>
		public string AvgScore//考试成绩的均分
		{
			get
			{
				return _AvgScore;
			}
			set
			{
				_AvgScore=value;
			}
		}
		public string Exam_name//考试名称
		{
			get
			{
				return _Exam_name;
			}
			set
			{
				_Exam_name=value;
			}
		}
		public string Exam_id//考试Id
		{
			get
			{
				return _Exam_id;
			}
			set
			{
				_Exam_id=value;
			}
		}
		private string _Exam_id;//考试Id
		private string _Exam_name;//考试名称
		private string _AvgScore;//考试成绩的均分
		private int _StuCount;//考试的学生数
		private int _PassStuCount;//考试成绩中属于及格名单
		private int _NoPassStuCount;//考试成绩中属于不及格名单
	}
}
