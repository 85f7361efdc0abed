using System.Configuration;
using Ixrivan.DB;

namespace Ixrivan.Application
{
	/// <summary>
	/// Hands out the databases by their ID; an ID is the name of the appSettings entry that holds the connection string.
	/// </summary>
	public class DatabaseFactory
	{
		/// <summary>The engine's own database.</summary>
		public const string MainHRID = "MainHRID";

		public static Database GetDatabase(string ID)
		{
			return new Database(ConfigurationManager.AppSettings[ID]);
		}
	}
}
