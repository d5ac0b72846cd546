/*
 * Journal sort keys; EntryDate is 1, and EntryId follows as 2.
 */
namespace serverlib.Journal {
    public enum SortModes {
        EntryDate = 1,
        EntryId
    }
}
