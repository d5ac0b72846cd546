/*
 * Sort direction values, numbered 1 and 2 rather than from zero.
 */
namespace serverlib.ContentUpdate.FileAudit
{
    public enum SortDirections
    {
        ASC = 1,
        DESC = 2
    } // enum SortDirections
}
