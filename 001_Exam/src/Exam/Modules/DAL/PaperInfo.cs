/*
 * Holds one paper for display and editing: the stored Paper columns plus Paper_count and
 * Paper_score, which PaperDAL fills in from the paper's questions rather than from the Paper
 * table. All values are unchecked strings.
 */
namespace Exam.Modules.DAL
{
	/// <summary>
	///试卷信息的类
	/// </summary>
	public class PaperInfo
	{
		public  PaperInfo()
		{
		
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
		public string Paper_name//试卷名称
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
		public string Paper_time//发表时间
		{
			get
			{
				return this._Paper_time;
			}
			set
			{
				this._Paper_time=value;
			}
		}
		public string Subject_Id//课程的ID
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
		public string founder//发起人
		{
			get
			{
				return this._founder;
			}
			set
			{
				this._founder=value;
			}
		}
		public string Paper_count//该试卷的试题总数
		{
			get
			{
				return this._Paper_count;
			}
			set
			{
				this._Paper_count=value;
			}
		}
		public string Paper_score//试卷的总分值
		{
			get
			{
				return this._Paper_score;
			}
			set
			{
				this._Paper_score=value;
			}
		}

		private string _Paper_id;//试卷的ID
		private string _Paper_name;//试卷名称
		private string _Paper_time;//发表时间
		private string _Subject_id;//课程的ID
		private string _founder;//发起人
		private string _Paper_count;//该试卷的试题总数
		private string _Paper_score;//试卷的总分值
	}
}
