// StorageIdentifier.cs
// contents related to VdsStorageIdentifier.
//

using System;
using Microsoft.Win32;

using System.Runtime.InteropServices;

namespace Microsoft.Storage.Vds
{
	/// <summary>
	/// Wraps one VdsStorageIdentifier and frees its unmanaged Identifier buffer with FreeCoTaskMem
	/// on Dispose or finalization.
	/// </summary>
	public class StorageIdentifier : IDisposable
	{
		#region Constructor and IDisposable

		public StorageIdentifier(VdsStorageIdentifier vdsIdentifier)
		{
			this.vdsIdentifier = vdsIdentifier;
			this.disposed = false;
		}

		public void Dispose()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		virtual protected void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				Marshal.FreeCoTaskMem (this.vdsIdentifier.Identifier);
				// The pointer is cleared after freeing, so the stored structure no longer refers
				// to released memory.
				this.vdsIdentifier.Identifier = IntPtr.Zero;
				this.disposed = true;
			}
		}

		~StorageIdentifier ()
		{
			Dispose (false);
		}
		#endregion

		public StorageIdentifierCodeSet CodeSet
		{
			get
			{
				return vdsIdentifier.CodeSet;
			}
		}

		public byte[] Identifier
		{
			get
			{
				// Each read copies IdentifierLength bytes from the unmanaged buffer into a new
				// array, so callers can change the result without affecting the buffer.
				byte[] value = new byte[vdsIdentifier.IdentifierLength];
				Marshal.Copy(vdsIdentifier.Identifier, value, 0, value.Length);
				return value;
			}
		}

		public StorageIdentifierType Type
		{
			get
			{
				return vdsIdentifier.Type;
			}
		}

		private bool disposed;
		private VdsStorageIdentifier vdsIdentifier;

	}
}
