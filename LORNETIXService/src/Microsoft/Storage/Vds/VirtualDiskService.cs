namespace Microsoft.Storage.Vds
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Runtime.InteropServices;
    using Microsoft.Win32.SafeHandles;
    using Microsoft.Storage.Vds.Interop;

    using GuidAttribute = System.Runtime.InteropServices.GuidAttribute;
    using ComInterfaceType = System.Runtime.InteropServices.ComInterfaceType;
    using InterfaceTypeAttribute = System.Runtime.InteropServices.InterfaceTypeAttribute;
    using Marshal = System.Runtime.InteropServices.Marshal;
    using COMException = System.Runtime.InteropServices.COMException;

    using Timeout = System.Threading.Timeout;

    #region Enums

    /// <summary>
    /// Enumerates the possible status codes representing the operational state of a controller.
    /// </summary>
    public enum ControllerStatus
    {
        /// <summary>
        /// A controller driver fault has occurred. The Vdscore.dll uses this status code to indicate that
        /// either a controller is inaccessible or the VDS provider is blocking access to the controller.
        /// </summary>
        Failed = 5,
        /// <summary>
        /// The controller is not ready.
        /// </summary>
        NotReady = 2,
        /// <summary>
        /// The controller is offline.
        /// </summary>
        Offline = 4,
        /// <summary>
        /// The controller is online.
        /// </summary>
        Online = 1,
        /// <summary>
        /// The controller state is not known.
        /// </summary>
        Unknown = 0
    }

    /// <summary>
    /// Enumerates flags used to express characteristics of dependent disks.
    /// </summary>
    [Flags]
    public enum DependentDiskFlags
    {
        /// <summary>
        /// No characteristics are designated.
        /// </summary>
        None = 0,

        /// <summary>
        /// Multiple virtual hard disk (VHD) files exist for this disk. The file at the leaf has differencing
        /// data, and files at the nodes are parent extents.
        /// </summary>
        MultipleBackingFiles = 0x1,

        /// <summary>
        /// If this file was created, all of the clusters in the file would be allocated.
        /// </summary>
        FullyAllocated = 0x2,

        /// <summary>
        /// If an editing session is in progress, your application must end it before using this disk.
        /// Use the CompositeDiskClasses.IVdsImageFile::EndEditing method to end the editing session.
        /// </summary>
        ReadOnly = 0x4,

        /// <summary>
        /// The disk file is remote to this computer and is accessed by means of a network connection.
        /// </summary>
        Remote = 0x8,

        /// <summary>
        /// One of the CompositeDiskClasses.IVdsVolumeMF objects on this disk is the system volume,
        /// which contains files required by the Windows initialization process.
        /// </summary>
        SystemVolume = 0x10,

        /// <summary>
        /// The dependent disk has one or more child disks that contain system volumes. (virtual disk service (VDS) and virtual disk (VD) only)
        /// </summary>
        SystemVolumeParent = 0x20,

        /// <summary>
        /// The dependent disk is removable. (VD only)
        /// </summary>
        Removable = 0x40,

        /// <summary>
        /// The first volume of the dependent disk does not have a drive letter. (VDS and VD only)
        /// </summary>
        NoDriveLetter = 0x80,

        /// <summary>
        /// This dependent disk is a parent disk. (VDS and VD only)
        /// </summary>
        Parent = 0x100,

        /// <summary>
        /// The dependent disk has no physical host and can be accessed only if it is mounted. (VDS and VD only)
        /// </summary>
        NoHostDisk = 0x200,

        /// <summary>
        /// The first volume of the dependent disk has a permanent or a sticky drive letter. (VDS and VD only)
        /// </summary>
        PermanentLifetime = 0x400
    }

    /// <summary>
    /// Identifies the type of the disk extent.
    /// </summary>
    public enum DiskExtentType
    {
        /// <summary>
        /// The disk extent is a data partition.
        /// </summary>
        Data = 2,

        /// <summary>
        /// The disk extent is an extensible firmware interface (EFI) system partition.
        /// </summary>
        Esp = 4,

        /// <summary>
        /// Not used.
        /// </summary>
        Free = 1,

        /// <summary>
        /// This disk is managed by a Logical Disk Manager (LDM).
        /// </summary>
        Ldm = 6,

        /// <summary>
        /// The disk extent is an microsoft reserved (MSR) partition.
        /// </summary>
        Msr = 5,

        /// <summary>
        /// The partition is an OEM partition.
        /// </summary>
        Oem = 3,

        /// <summary>
        /// Extent type is not known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// This is an unusable region of the disk.
        /// </summary>
        Unusable = 32767
    }

    #endregion Enums

    #region Structs

    /// <summary>
    /// Contains properties of a controller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ControllerProperties
    {
        /// <summary>
        /// The object ID.
        /// </summary>
        public Guid Id;

        /// <summary>
        /// The friendly name.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string FriendlyName;

        /// <summary>
        /// The identification string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Identification;

        /// <summary>
        /// Operational status code.
        /// </summary>
        public ControllerStatus status;

        /// <summary>
        /// The health status of the controller.
        /// </summary>
        public Health Health;

        /// <summary>
        /// The number of ports on the controller.
        /// </summary>
        public UInt16 NumberOfPorts;
    }

    /// <summary>
    /// The DiskExtent structure contains information about the number and type of extents on a basic disk.
    /// </summary>
    public struct DiskExtent
    {
        /// <summary>
        /// Disk ID.
        /// </summary>
        public Guid DiskId;

        /// <summary>
        /// Type of this extent.
        /// </summary>
        public DiskExtentType Type;

        /// <summary>
        /// Offset from the beginning of the disk.
        /// </summary>
        public UInt64 Offset;

        /// <summary>
        /// Size of this extent.
        /// </summary>
        public UInt64 Size;

        /// <summary>
        /// Volume GUID (=Self) or Guid.Empty.
        /// </summary>
        public Guid VolumeId;

        /// <summary>
        /// If not Guid.Empty - it is the GUID of the VDS software plex containing this extent.
        /// </summary>
        public Guid PlexId;

        /// <summary>
        /// If not Guid.Empty - it is the member index in the plex.
        /// </summary>
        public UInt32 MemberIndex;
    }

    #endregion
}
