/*
 * Sort keys for file audit entries, numbered from 1.
 */
namespace serverlib.ContentUpdate.FileAudit
{
    public enum SortModes
    {
        EntryId = 1,
        FullClientPath = 2,
        ChecksSum = 3
    }
}
