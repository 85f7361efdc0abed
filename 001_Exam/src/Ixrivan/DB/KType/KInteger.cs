/*
 * Converts a database value to int, treating null, DBNull and "" alike as empty.
 */
namespace Ixrivan.DB.KType
{
	/// <summary>To int; an empty value gives 0.</summary>
	public class KInteger : IType
	{
		public object ToObject(object value)
		{
			if (value == null || value is System.DBNull || value as string == "")
				return 0;
			// Strings parse with the invariant culture. A double rounds to even, so 2.5 gives 2
			// and 3.5 gives 4.
			return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public object ToObject(object value, object defaultValue)
		{
			// An empty value falls back to the default, which is converted the same way.
			return ToObject(value == null || value is System.DBNull || value as string == "" ? defaultValue : value);
		}
	}
}
