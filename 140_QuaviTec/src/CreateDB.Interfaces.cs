// Named by "using CreateDB.Interfaces;" in DB_4_5_1..DB_4_5_3; the modules use no type from it.
namespace CreateDB.Interfaces
{
}
