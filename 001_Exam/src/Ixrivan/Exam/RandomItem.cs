/*
 * Pairs an ID with a settable value, built from two ints or from an "ID#Value" string such as
 * "7#3" (ID 7, Value 3). It compares equal to anything that converts to its ID, such as 7 or "7".
 */
namespace Ixrivan.Exam
{
	/// <summary>
	/// 随机试题项
	/// </summary>
	public class RandomItem
	{
		int _ID = 0;
		int _value = 0;
		public RandomItem(int ID,int Value)
		{
			this._ID = ID;
			this._value = Value;
		}
		public RandomItem(string randomStr)
		{
			string[] strs = randomStr.Split('#');
			this._ID = System.Convert.ToInt32(strs[0]);
			this._value = System.Convert.ToInt32(strs[1]);
		}

		public int ID
		{
			get { return _ID; }
		}
		public int Value
		{
			get { return _value;}
			set { _value = value;}
		}
		public override bool Equals(object obj)
		{
			// obj goes through Convert.ToInt32, so equality depends only on the ID and never on
			// Value.
			if(System.Convert.ToInt32(obj) == this._ID)
			{return true;}
			else
			{return false;}
		}
	}
}
