/*
 * Uses the IVdsVdProvider interface of the base Provider's COM object to enumerate, create, open
 * and map virtual disks. Every operation first calls InitializeComInterfaces, which obtains the
 * interface once and throws VdsException if it is unavailable, and most COMExceptions from
 * provider calls are rethrown as VdsException. Creation follows the Begin/End pattern:
 * BeginCreateMSVDisk starts the VDS operation and a background wait, EndCreateMSVDisk collects the
 * result and wraps the new disk, and CreateMSVDisk runs both synchronously. The file extension
 * selects the virtual storage device type for both creating and opening. Dispose releases the
 * interface once before handing off to the base class.
 */
using System;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using Microsoft.Storage.Vds.Interop;



using System.ServiceModel;
using System.Threading;
using System.Collections.ObjectModel;
using System.Timers;

namespace Microsoft.Storage.Vds
{
    public class VirtualDiskProvider : Provider, IDisposable
    {
        private bool isDisposed;
        /// <summary>
        /// Cached provider interface; null until InitializeComInterfaces runs, and cleared again on
        /// dispose.
        /// </summary>
        IVdsVdProvider vdProvider;

        /// <summary>
        /// No interface is queried here; members obtain it later through InitializeComInterfaces.
        /// </summary>
        public VirtualDiskProvider() : base()
        {
        }

        public VirtualDiskProvider(object providerUnk, IVdsService vdsService)
            : base(providerUnk, vdsService)
        {
            InitializeComInterfaces();
        }

        public override void InitializeComInterfaces()
        {
            base.InitializeComInterfaces();
            // The query runs only while the field is null, so calling this at the start of every
            // operation reuses the cached reference.
            if (vdProvider == null)
            {
                vdProvider = InteropHelpers.QueryInterface<IVdsVdProvider>(ComUnknown);
                if (vdProvider == null)
                {
                    throw new VdsException("QueryInterface for IVdsVdProvider failed.");
                }
            }
        }

        protected override void doDispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }
            if (vdProvider != null)
            {
                // The field is cleared after release, so the released wrapper is not used again.
                Marshal.ReleaseComObject(vdProvider);
                vdProvider = null;
            }
            isDisposed = true;
            base.doDispose(disposing);
        }

        public Collection<VirtualDisk> VirtualDisks
        {
            get
            {
                InitializeComInterfaces();

                try
                {
                    IEnumVdsObject enumVdsObject;
                    // The returned enumerator is walked by Collection<VirtualDisk>, which also
                    // receives VdsService for the wrappers it builds.
                    vdProvider.QueryVDisks(out enumVdsObject);

                    return new Collection<VirtualDisk>(enumVdsObject, VdsService);
                }
                catch (COMException ex)
                {
                    throw new VdsException("The call to IVdsVdProvider::QueryVDisks failed.", ex);
                }
            }
        }

        public VirtualDisk CreateMSVDisk(string vdiskpath, UInt64 maxsizebytes, bool fullyAllocate, String sddl)
        {
            // Blocks on the wait handle before calling End; the finally block disposes the Async
            // even if End throws.
            Async async = BeginCreateMSVDisk(vdiskpath, maxsizebytes, fullyAllocate, sddl);
            try
            {
                async.AsyncWaitHandle.WaitOne();
                return EndCreateMSVDisk(async);
            }
            finally
            {
                async.Dispose();
            }
        }

        public Async BeginCreateMSVDisk(string vdiskpath, UInt64 maxsizebytes, bool fullyAllocate, String sddl)
        {
            return BeginCreateMSVDisk(vdiskpath, maxsizebytes, fullyAllocate, sddl, null, null);
        }

        public Async BeginCreateMSVDisk(string vdiskpath, UInt64 maxsizebytes, bool fullyAllocate, String sddl, AsyncCallback callback, object state)
        {
            CreateVirtualDiskFlags flags = fullyAllocate ? CreateVirtualDiskFlags.FullPhysicalAllocation : CreateVirtualDiskFlags.None;

            // The same fixed vendor GUID is used here and in GetMSVDiskFromPath.
            VirtualStorageType vst = new VirtualStorageType
            {
                VendorId = new Guid("EC984AEC-A0F9-47e9-901F-71415A66345B"),
            };
            // The match ignores case; for example, "disk.VHDX" does not end with ".vhd" but does
            // end with ".vhdx", so it gets Vhdx, and an extension such as ".img" gets Unknown.
            if (vdiskpath.EndsWith(".vhd", StringComparison.InvariantCultureIgnoreCase))
            {
                vst.DeviceId = VirtualStorageTypeDevice.Vhd;
            }
            else if (vdiskpath.EndsWith(".vhdx", StringComparison.InvariantCultureIgnoreCase))
            {
                vst.DeviceId = VirtualStorageTypeDevice.Vhdx;
            }
            else if (vdiskpath.EndsWith(".iso", StringComparison.InvariantCultureIgnoreCase))
            {
                vst.DeviceId = VirtualStorageTypeDevice.Iso;
            }
            else
            {
                vst.DeviceId = VirtualStorageTypeDevice.Unknown;
            }

            // Each call gets a new UniqueId; blocks are set to 524288 bytes (512 KiB) and sectors
            // to 512 bytes, and no parent or source path is given.
            CreateVirtualDiskParameters createParameters = new CreateVirtualDiskParameters
            {
                UniqueId = Guid.NewGuid(),
                MaximumSize = maxsizebytes,
                BlockSizeInBytes = 524288,  //0 = Default
                SectorSizeInBytes = 512,    //0 = Default
                ParentPath = null,
                SourcePath = null,
            };

            InitializeComInterfaces();
            IVdsAsync ppAsync;
            try
            {
                // CreateVDisk only starts the operation; its outcome arrives later through
                // ppAsync.
                vdProvider.CreateVDisk(ref vst, vdiskpath, sddl, flags, 0, 0, ref createParameters, out ppAsync);
            }
            catch (COMException ex)
            {
                throw new VdsException("The call to IVdsVdProvider::CreateVDisk failed.", ex);
            }
            Async returnAsync = new Async(ppAsync, callback, state);
            // A separate thread runs Async.Wait, so this method returns at once while the
            // operation continues.
            new Thread(returnAsync.Wait).Start();
            return returnAsync;
        }

        public VirtualDisk EndCreateMSVDisk(IAsyncResult asyncResult)
        {
            IVdsVDisk disk;
            IVdsAsync async = null;
            try
            {
                // A null argument passes the cast and is rejected by the check below;
                // ArgumentNullException is not among the caught types, so it reaches the caller
                // unchanged.
                Async tempasync = (Async)asyncResult;
                if (tempasync == null)
                {
                    throw new ArgumentNullException("asyncResult");
                }
                // A fresh IVdsAsync reference is obtained here and released in the finally block
                // whether or not the wait succeeds.
                async = InteropHelpers.QueryInterfaceThrow<IVdsAsync>(tempasync.ComUnknown);
                uint hrResult;
                VDS_ASYNC_OUTPUT output;

                async.Wait(out hrResult, out output);
                // Any nonzero HRESULT counts as failure, and its numeric value is put in the
                // exception message.
                if (hrResult != 0)
                {
                    throw new VdsException("Create virtual disk failed with the following error code: " + hrResult);
                }

                // VDiskUnknown is a raw IUnknown pointer; GetObjectForIUnknown takes its own
                // reference, so the raw one is released right after, even if the cast fails.
                IntPtr unknown = output.Info.Cvd.VDiskUnknown;
                try
                {
                    disk = (IVdsVDisk)Marshal.GetObjectForIUnknown(unknown);
                }
                finally
                {
                    Marshal.Release(unknown);
                }
            }
            catch (COMException ex)
            {
                throw new VdsException("The call to IVdsAsync::Wait failed.", ex);
            }
            catch (InvalidCastException ex)
            {
                throw new VdsException("QueryInterface for IVdsVDisk failed.", ex);
            }
            finally
            {
                if (async != null)
                {
                    Marshal.ReleaseComObject(async);
                }
            }
            // The wrapper is built only after the asynchronous COM reference has been released.
            return new VirtualDisk(disk, this.VdsService);
        }

        /// <summary>
        /// Uses the same extension mapping as BeginCreateMSVDisk, then opens the existing file
        /// through AddVDisk.
        /// </summary>
        public VirtualDisk GetMSVDiskFromPath(string vdiskpath)
        {
            VirtualStorageType vst = new VirtualStorageType
            {
                VendorId = new Guid("EC984AEC-A0F9-47e9-901F-71415A66345B"),
            };
            if (vdiskpath.EndsWith(".vhd", StringComparison.InvariantCultureIgnoreCase))
            {
                vst.DeviceId = VirtualStorageTypeDevice.Vhd;
            }
            else if (vdiskpath.EndsWith(".vhdx", StringComparison.InvariantCultureIgnoreCase))
            {
                vst.DeviceId = VirtualStorageTypeDevice.Vhdx;
            }
            else if (vdiskpath.EndsWith(".iso", StringComparison.InvariantCultureIgnoreCase))
            {
                vst.DeviceId = VirtualStorageTypeDevice.Iso;
            }
            else
            {
                vst.DeviceId = VirtualStorageTypeDevice.Unknown;
            }

            return GetVDiskFromPath(vst, vdiskpath);
        }

        private VirtualDisk GetVDiskFromPath(VirtualStorageType vst, string vdiskpath)
        {
            InitializeComInterfaces();

            try
            {
                IVdsVDisk vdisk;
                // AddVDisk returns a VDS virtual disk object for the file at vdiskpath.
                vdProvider.AddVDisk(ref vst, vdiskpath, out vdisk);

                return new VirtualDisk(vdisk, this.VdsService);
            }
            catch (COMException ex)
            {
                throw new VdsException("The call to IVdsVdProvider::AddVDisk failed.", ex);
            }
        }

        public Disk GetDiskFromVDisk(VirtualDisk vdisk)
        {
            InitializeComInterfaces();

            try
            {
                IVdsDisk disk;
                // If the wrapped object does not expose IVdsVDisk, the cast throws
                // InvalidCastException, which is not converted into VdsException.
                vdProvider.GetDiskFromVDisk((IVdsVDisk)vdisk.ComUnknown, out disk);
                return new Disk(disk, this.VdsService);
            }
            catch (COMException ex)
            {
                throw new VdsException("The call to IVdsVdProvider::GetDiskFromVDisk failed.", ex);
            }
        }

        public VirtualDisk GetVDiskFromDisk(Disk disk)
        {
            InitializeComInterfaces();

            try
            {
                IVdsVDisk vdisk;
                // The cast to IVdsDisk behaves like the one in GetDiskFromVDisk: a failed cast
                // leaves the method as InvalidCastException.
                vdProvider.GetVDiskFromDisk((IVdsDisk)disk.ComUnknown, out vdisk);
                return new VirtualDisk(vdisk, this.VdsService);
            }
            catch (COMException ex)
            {
                throw new VdsException("The call to IVdsVdProvider::GetVDiskFromDisk failed.", ex);
            }
        }
    }
}
