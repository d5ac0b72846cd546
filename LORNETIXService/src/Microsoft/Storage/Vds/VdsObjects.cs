using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using Microsoft.Storage.Vds.Interop;

namespace Microsoft.Storage.Vds
{
    #region Enums and structs

    /// <summary>
    /// Health of a storage object (VDS_HEALTH).
    /// </summary>
    public enum Health
    {
        Unknown = 0,
        Healthy = 1,
        Rebuilding = 2,
        Stale = 3,
        Failing = 4,
        FailingRedundancy = 5,
        FailedRedundancy = 6,
        FailedRedundancyFailing = 7,
        Failed = 8,
        ReplaceDisk = 9,
        Pending = 10,
        Initializing = 11
    }

    /// <summary>
    /// What is done when a service fails (SC_ACTION_TYPE).
    /// </summary>
    public enum ServiceRecoverAction
    {
        None = 0,
        Restart = 1,
        Reboot = 2,
        RunCommand = 3
    }

    public enum StorageIdentifierCodeSet
    {
        Reserved = 0,
        Binary = 1,
        Ascii = 2,
        Utf8 = 3
    }

    public enum StorageIdentifierType
    {
        VendorSpecific = 0,
        VendorId = 1,
        EUI64 = 2,
        FCPHName = 3,
        PortRelative = 4,
        TargetPortGroup = 5,
        LogicalUnitGroup = 6,
        MD5LogicalUnitIdentifier = 7,
        SCSINameString = 8
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VdsStorageIdentifier
    {
        public StorageIdentifierCodeSet CodeSet;
        public StorageIdentifierType Type;
        public uint IdentifierLength;
        public IntPtr Identifier;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VdsStorageDeviceIdDescriptor
    {
        public uint Version;
        public uint NumberOfIdentifiers;
        public IntPtr Identifiers;
    }

    #endregion

    public class VdsException : Exception
    {
        public VdsException(string message) : base(message) { }
        public VdsException(string message, Exception innerException) : base(message, innerException) { }
    }

    public static class InteropHelpers
    {
        /// <summary>
        /// The interface T of a COM object (a QueryInterface through the runtime's cast), or null.
        /// </summary>
        public static T QueryInterface<T>(object comObject) where T : class
        {
            return comObject as T;
        }

        /// <summary>
        /// Same as QueryInterface, but throws a VdsException naming T when the cast fails.
        /// </summary>
        public static T QueryInterfaceThrow<T>(object comObject) where T : class
        {
            T ret = comObject as T;
            if (ret == null)
            {
                throw new VdsException("QueryInterface for " + typeof(T).Name + " failed.");
            }
            return ret;
        }
    }

    public static class Utilities
    {
        /// <summary>
        /// Adds in 64-bit arithmetic. In a 32-bit process the IntPtr constructor throws
        /// OverflowException if the sum leaves the Int32 range. Example: p = 0x1000, offset = 16
        /// gives 0x1010.
        /// </summary>
        public static IntPtr IntPtrAddOffset(IntPtr p, uint offset)
        {
            return new IntPtr(p.ToInt64() + offset);
        }
    }

    /// <summary>
    /// An ANSI copy of a SecureString in unmanaged memory, zeroed and freed on release.
    /// </summary>
    public sealed class SecureStringAnsiHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SecureStringAnsiHandle(SecureString value)
            : base(true)
        {
            // Length is the character count of the SecureString, read before the copy is made.
            // value must not be null.
            Length = value.Length;
            SetHandle(Marshal.SecureStringToGlobalAllocAnsi(value));
        }

        public int Length { get; private set; }

        protected override bool ReleaseHandle()
        {
            // Zeroes the buffer before freeing it so the plain copy does not linger in memory.
            Marshal.ZeroFreeGlobalAllocAnsi(handle);
            return true;
        }
    }

    /// <summary>
    /// Base of the wrappers around a VDS provider object; the COM object is released on Dispose.
    /// </summary>
    public class Provider : IDisposable
    {
        private bool isDisposed;

        public Provider()
        {
        }

        public Provider(object providerUnk, IVdsService vdsService)
        {
            ComUnknown = providerUnk;
            VdsService = vdsService;
        }

        public object ComUnknown { get; protected set; }

        public IVdsService VdsService { get; protected set; }

        /// <summary>
        /// Subclasses override this to query their own interfaces. The base only requires that a
        /// COM object is present.
        /// </summary>
        public virtual void InitializeComInterfaces()
        {
            if (ComUnknown == null)
            {
                throw new VdsException("The provider has no COM object.");
            }
        }

        public void Dispose()
        {
            doDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing. Only a runtime-callable wrapper is released; VdsService is
        /// not released here.
        /// </summary>
        protected virtual void doDispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }
            if (ComUnknown != null && Marshal.IsComObject(ComUnknown))
            {
                Marshal.ReleaseComObject(ComUnknown);
            }
            ComUnknown = null;
            isDisposed = true;
        }
    }

    public class VirtualDisk
    {
        public VirtualDisk(object vdiskUnk, IVdsService vdsService)
        {
            ComUnknown = vdiskUnk;
            VdsService = vdsService;
        }

        public object ComUnknown { get; private set; }

        public IVdsService VdsService { get; private set; }
    }

    public class Disk
    {
        public Disk(object diskUnk, IVdsService vdsService)
        {
            ComUnknown = diskUnk;
            VdsService = vdsService;
        }

        public object ComUnknown { get; private set; }

        public IVdsService VdsService { get; private set; }
    }

    public class Partition
    {
        protected PartitionProperties partProp;
        protected IVdsAdvancedDisk advancedDisk;

        public Partition(PartitionProperties partitionProperties, IVdsAdvancedDisk advancedDisk)
        {
            this.partProp = partitionProperties;
            this.advancedDisk = advancedDisk;
        }
    }

    /// <summary>
    /// The wrappers (T, built from the COM object and the service) of the objects an
    /// IEnumVdsObject yields.
    /// </summary>
    public class Collection<T> : System.Collections.ObjectModel.Collection<T>
    {
        public Collection(IEnumVdsObject enumVdsObject, IVdsService vdsService)
        {
            object unk;
            uint fetched;
            // Fetches one object per call. Any return other than S_OK, or a call that fetches
            // nothing, ends the list, so S_FALSE and errors both just stop the loop.
            while (enumVdsObject.Next(1, out unk, out fetched) == 0 && fetched == 1)
            {
                // T must have a public constructor taking (object, IVdsService), as Activator
                // looks it up at run time.
                Add((T)Activator.CreateInstance(typeof(T), unk, vdsService));
            }
        }
    }

    /// <summary>
    /// An asynchronous VDS operation as an IAsyncResult: Wait (run on its own thread) blocks
    /// until the operation ends, then signals the wait handle and calls the callback.
    /// </summary>
    public class Async : IAsyncResult, IDisposable
    {
        /// <summary>
        /// Manual reset, so every wait made after completion returns at once.
        /// </summary>
        private readonly ManualResetEvent done = new ManualResetEvent(false);
        private readonly AsyncCallback callback;

        public Async(IVdsAsync vdsAsync, AsyncCallback callback, object state)
        {
            ComUnknown = vdsAsync;
            this.callback = callback;
            AsyncState = state;
        }

        public object ComUnknown { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle { get { return done; } }

        /// <summary>
        /// Always false, because completion is only reported from Wait.
        /// </summary>
        public bool CompletedSynchronously { get { return false; } }

        public bool IsCompleted { get; private set; }

        public uint Result { get; private set; }

        /// <summary>
        /// Blocks the calling thread until the native operation ends.
        /// </summary>
        public void Wait()
        {
            try
            {
                uint hrResult;
                VDS_ASYNC_OUTPUT output;
                ((IVdsAsync)ComUnknown).Wait(out hrResult, out output);
                Result = hrResult;
            }
            catch (COMException ex)
            {
                // The cast keeps the bit pattern of a negative HRESULT; for example, -1 becomes
                // 0xFFFFFFFF.
                Result = (uint)ex.ErrorCode;
            }
            // Result and IsCompleted are set before the event is signalled so woken waiters see
            // final values. The callback runs last, on the thread that called Wait.
            IsCompleted = true;
            done.Set();
            if (callback != null)
            {
                callback(this);
            }
        }

        public void Dispose()
        {
            // The wait handle cannot be used after this.
            done.Close();
            if (ComUnknown != null && Marshal.IsComObject(ComUnknown))
            {
                Marshal.ReleaseComObject(ComUnknown);
            }
            ComUnknown = null;
        }
    }
}
