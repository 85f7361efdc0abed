using Ixrivan.DB.KType;

namespace Ixrivan.Application
{
	/// <summary>
	/// The converters from database and form values to the engine's types.
	/// </summary>
	public class TypeFactoryFacade
	{
		public static IType GetTypeString()
		{
			return new KString();
		}

		public static IType GetTypeInt()
		{
			return new KInteger();
		}

		public static IType GetTypeDecimal()
		{
			return new KDecimal();
		}

		public static IType GetTypeBoolean()
		{
			return new KBit();
		}

		public static IType GetTypeDate()
		{
			return new KDate();
		}
	}
}
