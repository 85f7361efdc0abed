namespace Ixrivan.Core
{
	/// <summary>
	/// The context a cache loads its objects in; the engine's caches load from the main database and pass none.
	/// </summary>
	public interface IDataContext
	{
	}
}
