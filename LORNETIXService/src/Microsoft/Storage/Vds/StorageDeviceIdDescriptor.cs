// StorageDeviceIdDescriptor.cs
// contents related to VdsStorageDeviceIdDescriptor.
//

using System;
using System.Collections.Generic;
using Microsoft.Win32;

using System.Runtime.InteropServices;
using Microsoft.Storage.Vds.Interop;

namespace Microsoft.Storage.Vds
{
    /// <summary>
    /// Wraps a VdsStorageDeviceIdDescriptor whose Identifiers pointer refers to NumberOfIdentifiers
    /// contiguous VdsStorageIdentifier structures, and frees that array block when disposed or
    /// finalized.
    /// </summary>
    public class StorageDeviceIdDescriptor : IDisposable
    {
        #region Constructor and IDisposable
        public StorageDeviceIdDescriptor(VdsStorageDeviceIdDescriptor desc)
        {
            this.desc = desc;
            disposed = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Child wrappers are disposed only on an explicit Dispose; during finalization
                // they may already have been finalized, so they are left to their own finalizers.
                if (disposing && identifiers != null)
                {
                    foreach (StorageIdentifier identifier in identifiers)
                    {
                        identifier.Dispose();
                    }
                }

                // Each StorageIdentifier frees its own Identifier buffer, while this call frees
                // only the array that held the structures; the disposed flag keeps it from running
                // twice.
                Marshal.FreeCoTaskMem(this.desc.Identifiers);
                this.disposed = true;
            }
        }

        ~StorageDeviceIdDescriptor()
        {
            Dispose(false);
        }
        #endregion
        public List<StorageIdentifier> Identifiers
        {
            get
            {
                // Built on first access and cached, so later reads return the same list and the
                // same wrapper objects.
                if (identifiers == null)
                {
                    identifiers = new List<StorageIdentifier>((int)desc.NumberOfIdentifiers);
                    IntPtr p = desc.Identifiers;
                    for (int i = 0; i < desc.NumberOfIdentifiers; i++)
                    {
                        VdsStorageIdentifier identifier = (VdsStorageIdentifier)Marshal.PtrToStructure(p, typeof(VdsStorageIdentifier));
                        identifiers.Add(new StorageIdentifier(identifier));
                        // Entry i starts i times the marshaled structure size past the array
                        // start; for example, the third entry is two structure sizes in.
                        p = Utilities.IntPtrAddOffset(p, (uint)Marshal.SizeOf(typeof(VdsStorageIdentifier)));
                    }
                }

                return identifiers;
            }
        }

        public uint Version
        {
            get
            {
                return desc.Version;
            }
        }


        private VdsStorageDeviceIdDescriptor desc;
        private bool disposed;
        private List<StorageIdentifier> identifiers;
    }
}
