/*
 * Converts a database value to string, treating null, DBNull and "" alike as empty.
 */
namespace Ixrivan.DB.KType
{
	/// <summary>To string; an empty value gives "".</summary>
	public class KString : IType
	{
		public object ToObject(object value)
		{
			if (value == null || value is System.DBNull || value as string == "")
				return "";
			return value.ToString();
		}

		public object ToObject(object value, object defaultValue)
		{
			// A non-empty default goes through ToString, so 5 becomes "5".
			return ToObject(value == null || value is System.DBNull || value as string == "" ? defaultValue : value);
		}
	}
}
