namespace Ixrivan.DB.KType
{
	/// <summary>
	/// Converts a database or form value (null, DBNull and "" are empty) to one type, boxed exactly as that type.
	/// </summary>
	public interface IType
	{
		/// <summary>The value converted; an empty value gives the type's default.</summary>
		object ToObject(object value);

		/// <summary>The value converted, or defaultValue converted when the value is empty.</summary>
		object ToObject(object value, object defaultValue);
	}
}
