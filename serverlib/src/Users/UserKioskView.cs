/*
 * Kiosk list display choices: Icons (1) or Details (2), with lowercase StringValues.
 */
using System;

namespace serverlib.Users {
    public enum UserKioskView {
        [StringValue( "icons" )]
        Icons = 1,
        [StringValue( "details" )]
        Details
    }
} // namespace serverlib.Users
