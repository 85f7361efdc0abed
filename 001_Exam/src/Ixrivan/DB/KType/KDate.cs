/*
 * Converts a database value to DateTime, treating null, DBNull and "" alike as empty.
 */
namespace Ixrivan.DB.KType
{
	/// <summary>To DateTime; an empty value gives System.DateTime.MinValue.</summary>
	public class KDate : IType
	{
		public object ToObject(object value)
		{
			if (value == null || value is System.DBNull || value as string == "")
				return System.DateTime.MinValue;
			return System.Convert.ToDateTime(value);
		}

		public object ToObject(object value, object defaultValue)
		{
			// An empty value falls back to the default, which is converted in turn, so an empty
			// default still yields MinValue.
			return ToObject(value == null || value is System.DBNull || value as string == "" ? defaultValue : value);
		}
	}
}
