
/*
 * Authentication result data keys numbered from 1: site, project, kiosk, initial page.
 */
namespace serverlib.Users.Roles {
    public enum AuthResultDataItems {
        SiteId = 1,
        ProjectId,
        KioskId,
        InitialPage
    }
}
