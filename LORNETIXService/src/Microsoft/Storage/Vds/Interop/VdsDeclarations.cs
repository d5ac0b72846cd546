using System;
using System.Runtime.InteropServices;

namespace Microsoft.Storage.Vds.Interop
{
    /// <summary>
    /// Declarations of the Virtual Disk Service COM interfaces the wrapper calls (vds.h). Methods
    /// keep the vtable order of the native interfaces; an interface the wrapper only passes on
    /// declares no methods.
    /// </summary>
    [ComImport, Guid("0818a8ef-9ba9-40d8-a6f9-e22833cc771e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVdsService
    {
    }

    [ComImport, Guid("118610b7-8d94-4030-b5b8-500889788e4e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumVdsObject
    {
        /// <summary>
        /// PreserveSig returns the HRESULT, so the caller can tell S_OK (0) from S_FALSE at the end
        /// of the enumeration instead of losing the difference.
        /// </summary>
        [PreserveSig]
        int Next(uint celt, [MarshalAs(UnmanagedType.IUnknown)] out object ppObjectArray, out uint pcFetched);
        void Skip(uint celt);
        void Reset();
        void Clone(out IEnumVdsObject ppEnum);
    }

    [ComImport, Guid("d5d23b6d-5a55-4492-9889-397a3c2d2dbc"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVdsAsync
    {
        void Cancel();
        /// <summary>
        /// Blocks until the operation ends. pHrResult is the operation's own result, separate from
        /// the HRESULT of this call.
        /// </summary>
        void Wait(out uint pHrResult, out VDS_ASYNC_OUTPUT pAsyncOut);
        void QueryStatus(out uint pHrResult, out uint pulPercentCompleted);
    }

    [ComImport, Guid("1e062b84-e5e6-4b4b-8a25-67b81e8f13e8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVdsVDisk
    {
    }

    [ComImport, Guid("07e5c822-f00c-47a1-8fce-b244da56fd06"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVdsDisk
    {
    }

    [ComImport, Guid("6e6f6b40-977c-4069-bddd-ac710059f8c0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVdsAdvancedDisk
    {
    }

    [ComImport, Guid("b481498c-8354-45f9-84a0-0bdd2832a91f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVdsVdProvider
    {
        void QueryVDisks(out IEnumVdsObject ppEnum);
        /// <summary>
        /// Returns an IVdsAsync at once; the disk exists only after that operation completes.
        /// </summary>
        void CreateVDisk(ref VirtualStorageType VirtualDeviceType, [MarshalAs(UnmanagedType.LPWStr)] string pPath,
            [MarshalAs(UnmanagedType.LPWStr)] string pStringSecurityDescriptor, CreateVirtualDiskFlags Flags,
            uint ProviderSpecificFlags, uint Reserved, ref CreateVirtualDiskParameters pCreateDiskParameters, out IVdsAsync ppAsync);
        void AddVDisk(ref VirtualStorageType VirtualDeviceType, [MarshalAs(UnmanagedType.LPWStr)] string pPath, out IVdsVDisk ppVDisk);
        void GetDiskFromVDisk(IVdsVDisk pVDisk, out IVdsDisk ppDisk);
        void GetVDiskFromDisk(IVdsDisk pDisk, out IVdsVDisk ppVDisk);
    }

    /// <summary>
    /// The uint base keeps DeviceId four bytes wide as marshalled.
    /// </summary>
    public enum VirtualStorageTypeDevice : uint
    {
        Unknown = 0,
        Iso = 1,
        Vhd = 2,
        Vhdx = 3
    }

    [Flags]
    public enum CreateVirtualDiskFlags
    {
        None = 0x0,
        FullPhysicalAllocation = 0x1
    }

    /// <summary>
    /// Sequential layout: 4-byte DeviceId, then a 16-byte Guid, for 20 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VirtualStorageType
    {
        public VirtualStorageTypeDevice DeviceId;
        public Guid VendorId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CreateVirtualDiskParameters
    {
        public Guid UniqueId;
        public ulong MaximumSize;
        public uint BlockSizeInBytes;
        public uint SectorSizeInBytes;
        /// <summary>
        /// Both strings are marshalled as pointers to UTF-16 copies that live only for the call.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ParentPath;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string SourcePath;
    }

    /// <summary>
    /// The result of an asynchronous operation: which operation, and the union of its outputs
    /// (the handles in VdsInterop.cs).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VDS_ASYNC_OUTPUT
    {
        /// <summary>
        /// Type selects which member of Info holds the result.
        /// </summary>
        public int Type;
        public AsyncOutputInfo Info;
    }

    /// <summary>
    /// Every member starts at offset 0, so only the one chosen by Type is meaningful; reading
    /// another reinterprets the same bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct AsyncOutputInfo
    {
        [FieldOffset(0)] public VolumeOffset Cp;
        [FieldOffset(0)] public VolumeHandle Cv;
        [FieldOffset(0)] public ReclaimResult Bvp;
        [FieldOffset(0)] public ReclaimResult Sv;
        [FieldOffset(0)] public LunHandle Cl;
        [FieldOffset(0)] public TargetHandle Ct;
        [FieldOffset(0)] public PortalGroupHandle Cpg;
        [FieldOffset(0)] public VirtualDiskHandle Cvd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PartitionProperties
    {
        /// <summary>
        /// PartitionStyle decides whether Info holds Mbr or Gpt.
        /// </summary>
        public int PartitionStyle;
        public uint Flags;
        public uint PartitionNumber;
        public ulong Offset;
        public ulong Size;
        public PartitionInfo Info;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct PartitionInfo
    {
        /// <summary>
        /// The union takes the size of its larger view, 112 bytes from Gpt, so PartitionProperties
        /// gets room for either.
        /// </summary>
        [FieldOffset(0)] public PartitionInfoMbr Mbr;
        [FieldOffset(0)] public PartitionInfoGpt Gpt;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PartitionInfoMbr
    {
        /// <summary>
        /// Three bytes, then padding up to offset 4 for the uint, for 8 bytes in all.
        /// </summary>
        public byte PartitionType;
        public byte BootIndicator;
        public byte RecognizedPartition;
        public uint HiddenSectors;
    }

    /// <summary>
    /// The native structure ends with the 36-character name, which the wrapper takes from
    /// elsewhere; Size keeps room for it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 112)]
    public struct PartitionInfoGpt
    {
        /// <summary>
        /// The fields take 16 + 16 + 8 = 40 bytes. The 36 UTF-16 name characters add 72, giving the
        /// 112 of Size.
        /// </summary>
        public Guid PartitionType;
        public Guid PartitionId;
        public ulong Attributes;
    }
}
