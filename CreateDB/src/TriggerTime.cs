/*
 * Trigger timing, tagged BEFORE or AFTER as its StringValue text.
 */
using System;

namespace CreateDB
{
    public enum TriggerTime
    {
        [StringValue("BEFORE")]
        BeforeAction,
        [StringValue("AFTER")]
        AfterAction
    }
}
