using System.Collections;
using Ixrivan.Core;

namespace Ixrivan.Cache
{
	/// <summary>
	/// A cache of named object sets: an object is loaded on first use and kept under its key in upper case.
	/// </summary>
	public abstract class ICache
	{
		private static readonly object _lock = new object();

		protected abstract Hashtable GetObjCache(string Name, IDataContext ctx);

		protected abstract ICachable LoadObj(string Name, string Key, IDataContext ctx);

		public ICachable GetObj(string Name, string Key)
		{
			lock (_lock)
			{
				Hashtable objects = GetObjCache(Name, null);
				ICachable obj = (ICachable)objects[Key.ToUpper()];
				if (obj == null)
				{
					obj = LoadObj(Name, Key, null);
					if (obj != null)
						objects[Key.ToUpper()] = obj;
				}
				return obj;
			}
		}
	}
}
