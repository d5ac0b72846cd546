/*
 * Three kiosk failure statuses, numbered 0 to 2; each carries a StringValue and a Description,
 * which differ only for normal (Ignore versus Good).
 */
using System;
using System.ComponentModel;

namespace serverlib.FailureMgr {
    public enum FailStatusType {
        [StringValue( "Ignore" ), Description( "Good" )]
        StatusKioskNormal = 0,
        [StringValue( "Warning" ), Description( "Warning" )]
        StatusKioskWarning = 1,
        [StringValue( "Error" ), Description( "Error" )]
        StatusKioskError = 2
    }
} // namespace serverlib.FailureMgr
