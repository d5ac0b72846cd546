// Stand-in for Krystalware.SlickUpload.UploadedFile, IFileNameGenerator and the upload status: one file posted with the form and where it was saved.
using System.Collections.Generic;

namespace Krystalware.SlickUpload
{
    public class UploadedFile
    {
        public UploadedFile(string clientName, long contentLength)
        {
            ClientName = clientName;
            ContentLength = contentLength;
            LocationInfo = new Dictionary<string, string>();
        }

        /// <summary>The file's name on the client, without its folder.</summary>
        public string ClientName { get; private set; }
        public long ContentLength { get; private set; }
        /// <summary>Where the file was saved: "fileName" holds its full path on the server.</summary>
        public Dictionary<string, string> LocationInfo { get; private set; }
    }
}

namespace Krystalware.SlickUpload.Providers
{
    /// <summary>Names the saved file (a path relative to the upload location).</summary>
    public interface IFileNameGenerator
    {
        string GenerateFileName(UploadedFile file);
    }
}

namespace Krystalware.SlickUpload.Status
{
    public enum UploadState
    {
        Complete,
        Failed
    }

    public class UploadStatus
    {
        public UploadStatus(UploadState state, string reason)
        {
            State = state;
            Reason = reason;
        }

        public UploadState State { get; private set; }
        public string Reason { get; private set; }
    }
}
