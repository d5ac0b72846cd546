namespace QuaviTec
{
	using System.Linq;

	using CreateDB;

	/// <summary>
	/// This class will upgrade a SmartCMS database from 4.4.4 to 4.4.5
	/// </summary>
	internal class DB_4_4_5 : KWSDBStructUpgradeBase
	{
		/// <summary>
		/// Structure level 4.4.5 exists only as a version marker.
		/// </summary>
		public DB_4_4_5()
			: base(4, 4, 5)
		{
		}

		/// <summary>
		/// Execute all of the steps necessary to bring this database to the 4.4.5 structure level, done in a sequential
		/// order.
		/// </summary>
		/// <returns></returns>
		public bool Run()
		{
			// No actions are queued, so this only runs the base update, with no schema changes.
			return this.PerformUpdate();
		}
	}
}
