/*
 * DormeRo access modes: unrestricted (0), allow list (1), or revoke list (2).
 */
namespace serverlib.DormeRo.ACL {
    public enum DormeRoACLModes {
        NoRestrictions = 0,
        AllowList = 1,
        RevokeList = 2
    }
} // namespace serverlib.DormeRo.ACL
