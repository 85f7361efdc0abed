namespace Ixrivan.DB.KType
{
	/// <summary>To bool: a bit, "on" (a ticked box), "True"/"False" or a number; an empty value gives false.</summary>
	public class KBit : IType
	{
		public object ToObject(object value)
		{
			if (value == null || value is System.DBNull)
				return false;
			if (value is bool)
				return value;
			string text = value.ToString().Trim().ToLower();
			decimal number;
			return text == "on" || text == "true" || decimal.TryParse(text, out number) && number != 0;
		}

		public object ToObject(object value, object defaultValue)
		{
			return ToObject(value == null || value is System.DBNull || value as string == "" ? defaultValue : value);
		}
	}
}
