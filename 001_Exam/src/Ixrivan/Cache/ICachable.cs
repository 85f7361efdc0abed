namespace Ixrivan.Cache
{
	/// <summary>
	/// An object that an ICache keeps.
	/// </summary>
	public interface ICachable
	{
	}
}
