/*
 * Defines enumerations of access rights and option bits for opening, attaching and detaching
 * virtual disks; the flag enums combine by bitwise OR.
 */
using System;

namespace Microsoft.Storage.Vds.Interop
{
    #region Enums
    public enum VirtualDiskAccessMask
    {
        None = 0x00000000,
        AttachReadOnly = 0x00010000,
        AttachReadWrite = 0x00020000,
        Detach = 0x00040000,
        GetInfo = 0x00080000,
        Create = 0x00100000,
        MetaOps = 0x00200000,
        /// <summary>
        /// Equals AttachReadOnly | Detach | GetInfo: 0x10000 + 0x40000 + 0x80000 = 0xd0000.
        /// </summary>
        Read = 0x000d0000,
        All = 0x003f0000,
        /// <summary>
        /// Equals AttachReadWrite | Create | MetaOps: 0x20000 + 0x100000 + 0x200000 = 0x320000.
        /// </summary>
        Writable = 0x00320000
    }

    [Flags]
    public enum VirtualDiskAttachFlags
    {
        None = 0x00000000,
        ReadOnly = 0x00000001,
        NoDriveLetter = 0x00000002,
        PermanentLifetime = 0x00000004,
        NoLocalhost = 0x00000008,
    }

    [Flags]
    public enum VirtualDiskDetachFlags
    {
        None = 0x00000000,
    }

    [Flags]
    public enum VirtualDiskOpenFlags
    {
        None = 0x00000000,
        NoParents = 0x00000001,
        BlankFile = 0x00000002,
        BootDrive = 0x00000004,
        CachedIO = 0x00000008,
        CustomDiffChain = 0x00000010
    }
    #endregion
}
