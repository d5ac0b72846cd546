/*
 * The two database kinds the library distinguishes: MSSQL and MySQL.
 */
namespace serverlib.Database {
    public enum LORNETIXDatabaseType {
        DB_MSSQL,
        DB_MYSQL41
    } // enum LORNETIXDatabaseType
}
