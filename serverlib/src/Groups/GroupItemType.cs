/*
 * Group item kinds numbered from 1: Groups, Projects, then Kiosks as 3.
 */
namespace serverlib.Groups {
    public enum GroupItemType {
        Groups = 1,
        Projects,
        Kiosks
    }
} // namespace serverlib.Groups
