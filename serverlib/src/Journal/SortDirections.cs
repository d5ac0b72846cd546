/*
 * Journal sort order values; ASC is 1, and DESC follows as 2.
 */
namespace serverlib.Journal {
    public enum SortDirections {
        ASC = 1,
        DESC
    }
}
