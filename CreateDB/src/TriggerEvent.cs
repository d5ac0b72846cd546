/*
 * Trigger events, each tagged with its SQL keyword as StringValue text.
 */
using System;

namespace CreateDB
{
    public enum TriggerEvent
    {
        [StringValue("INSERT")]
        OnInsert,
        [StringValue("UPDATE")]
        OnUpdate,
        [StringValue("DELETE")]
        OnDelete 
    }
}
