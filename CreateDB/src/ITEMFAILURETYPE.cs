/*
 * Lists engine choices, from none to all, for allowed item failure.
 */
namespace CreateDB
{
    public enum ITEMFAILURETYPE
    {
        ALLOWFAIL_NOENGINES,
        ALLOWFAIL_MSSQL,
        ALLOWFAIL_MYSQL,
        ALLOWFAIL_ALLENGINES
    }
}
