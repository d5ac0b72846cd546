/*
 * Names the two SQL dialects that query-building code switches between.
 */
namespace FenmeVan
{
	public enum DatabaseTypes
	{
		MSSQL,
		MySQL
	}
}
