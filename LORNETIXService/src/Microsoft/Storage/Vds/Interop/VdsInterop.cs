/*
 * Declares value types that each hold one native pointer-sized handle, except VolumeOffset, which
 * pairs a 64-bit offset with a volume Guid, and ReclaimResult, which holds a byte count.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Storage.Vds.Interop
{
    #region IVds

    #region RegenerationCode

    public struct VolumeHandle
    {
        public nint VolumeUnknown;
    };

    public struct TargetHandle
    {
        public nint TargetUnknown;
    }

    public struct VolumeOffset
    {
        /// <summary>
        /// Unsigned, so an offset can never be negative.
        /// </summary>
        public ulong Offset;
        public Guid VolumeId;
    };

    public struct LunHandle
    {
        public nint LunUnknown;
    }

    public struct PortalGroupHandle
    {
        public nint PortalGroupUnknown;
    }

    public struct VolumePointer
    {
        public nint VolumeUnknown;
    }

    public struct VirtualDiskHandle
    {
        public nint VDiskUnknown;
    }

    public struct ReclaimResult
    {
        public ulong ReclaimedBytes;
    };

    #endregion
    #endregion
}
