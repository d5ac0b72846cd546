/*
 * Content update commands, each tagged with a display description and a short command string.
 * ServiceCommand is pinned to 5, so no member has the value 4, and Delete and Unzip follow as 6
 * and 7.
 */
using System;
using System.ComponentModel;

namespace serverlib.ContentUpdate
{
    public enum UpdateCommand
    {
        [Description("Copy File"), StringValue("copy")]
        Copy = 0,
        [Description("Register DLL/APK"), StringValue("register")]
        Register,
        [Description("Registry Merge"), StringValue("merge")]
        Merge,
        [Description("Execute as Kiosk User"), StringValue("cmd")]
        ExecCommand,
        [Description("Execute as System User"), StringValue("service_cmd")]
        ServiceCommand = 5,
        [Description("Delete File"), StringValue("delete")]
        Delete,
        [Description("Unzip File"), StringValue("unzip")]
        Unzip
    } // enum UpdateCommand
}
