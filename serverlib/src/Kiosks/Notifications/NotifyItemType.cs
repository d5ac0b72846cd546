/*
 * Notification target scopes, Site through Kiosk, numbered 0 to 3, each with a matching
 * StringValue.
 */
using System;

namespace serverlib.Kiosks.Notifications {
    public enum NotifyItemType {
        [StringValue( "Site" )]
        Site,
        [StringValue( "Group" )]
        Group,
        [StringValue( "Project" )]
        Project,
        [StringValue( "Kiosk" )]
        Kiosk
    }
}
