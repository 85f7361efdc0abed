/*
 * Converts a database value to decimal, treating null, DBNull and "" alike as empty.
 */
namespace Ixrivan.DB.KType
{
	/// <summary>To decimal; an empty value gives 0m.</summary>
	public class KDecimal : IType
	{
		public object ToObject(object value)
		{
			if (value == null || value is System.DBNull || value as string == "")
				return 0m;
			// The invariant culture makes '.' the decimal point for strings on any server, so
			// "1.5" reads as 1.5.
			return System.Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public object ToObject(object value, object defaultValue)
		{
			// An empty value falls back to the default, which is converted the same way.
			return ToObject(value == null || value is System.DBNull || value as string == "" ? defaultValue : value);
		}
	}
}
