// Stand-in for Telerik.Web.UI.RadFileExplorer: lists the files of its first view path, takes an upload
// into its first upload path (through the async upload's temporary folder when async upload is on) and
// deletes a file of a delete path, on post-back. Its settings are kept in the control's view state.
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class FileManagerDialogConfiguration
    {
        private readonly StateBag _state;

        internal FileManagerDialogConfiguration(StateBag state) { _state = state; }

        public string[] ViewPaths { get { return (string[])_state["ViewPaths"] ?? new string[0]; } set { _state["ViewPaths"] = value; } }
        public string[] UploadPaths { get { return (string[])_state["UploadPaths"] ?? new string[0]; } set { _state["UploadPaths"] = value; } }
        public string[] DeletePaths { get { return (string[])_state["DeletePaths"] ?? new string[0]; } set { _state["DeletePaths"] = value; } }
        public bool EnableAsyncUpload { get { object o = _state["EnableAsyncUpload"]; return o != null && (bool)o; } set { _state["EnableAsyncUpload"] = value; } }
        public int MaxUploadFileSize { get { object o = _state["MaxUploadFileSize"]; return o == null ? 204800 : (int)o; } set { _state["MaxUploadFileSize"] = value; } }
    }

    public class RadAsyncUpload
    {
        private readonly StateBag _state;

        internal RadAsyncUpload(StateBag state) { _state = state; }

        public string TemporaryFolder { get { return (string)_state["TemporaryFolder"] ?? "~/App_Data/RadUploadTemp"; } set { _state["TemporaryFolder"] = value; } }
    }

    public class RadFileExplorer : CompositeControl, IPostBackEventHandler
    {
        private FileUpload _file;
        private Label _message;

        public RadFileExplorer()
        {
            Configuration = new FileManagerDialogConfiguration(ViewState);
            AsyncUpload = new RadAsyncUpload(ViewState);
        }

        public FileManagerDialogConfiguration Configuration { get; private set; }
        public RadAsyncUpload AsyncUpload { get; private set; }
        /// <summary>
        /// EnableCopy is stored but has no effect in this stub, unlike RadFileExplorer, where it
        /// turns on copying files.
        /// </summary>
        public bool EnableCopy { get { object o = ViewState["EnableCopy"]; return o != null && (bool)o; } set { ViewState["EnableCopy"] = value; } }

        protected override void CreateChildControls()
        {
            _file = new FileUpload { ID = "file" };
            Button upload = new Button { ID = "upload", Text = "Upload" };
            upload.Click += Upload_Click;
            _message = new Label { ID = "message", EnableViewState = false };
            Controls.Add(_file);
            Controls.Add(upload);
            Controls.Add(_message);
        }

        private void Upload_Click(object sender, EventArgs e)
        {
            if (!_file.HasFile || Configuration.UploadPaths.Length == 0)
                return;
            if (_file.PostedFile.ContentLength > Configuration.MaxUploadFileSize)
            {
                _message.Text = "The file is larger than " + Configuration.MaxUploadFileSize + " bytes.";
                return;
            }
            string target = Path.Combine(Page.Request.MapPath(Configuration.UploadPaths[0]), Path.GetFileName(_file.FileName));
            if (Configuration.EnableAsyncUpload)
            {
                string temp = Page.Request.MapPath(AsyncUpload.TemporaryFolder);
                Directory.CreateDirectory(temp);
                temp = Path.Combine(temp, Guid.NewGuid().ToString("N"));
                _file.SaveAs(temp);
                File.Copy(temp, target, true);
                File.Delete(temp);
            }
            else
            {
                _file.SaveAs(target);
            }
        }

        /// <summary>A delete link posts the file's name; the file goes when it lies in a delete path.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string name = Path.GetFileName(eventArgument);
            if (Configuration.DeletePaths.Length == 0 || Configuration.ViewPaths.Length == 0 || name.Length == 0)
                return;
            string folder = Page.Request.MapPath(Configuration.ViewPaths[0]);
            if (Array.IndexOf(Configuration.DeletePaths, Configuration.ViewPaths[0]) >= 0 && File.Exists(Path.Combine(folder, name)))
                File.Delete(Path.Combine(folder, name));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            // Only the files of the first view path are listed, without its subfolders, while
            // RadFileExplorer shows a folder tree of all its view paths.
            if (Configuration.ViewPaths.Length > 0 && Directory.Exists(Page.Request.MapPath(Configuration.ViewPaths[0])))
            {
                bool deletable = Array.IndexOf(Configuration.DeletePaths, Configuration.ViewPaths[0]) >= 0;
                foreach (FileInfo fi in new DirectoryInfo(Page.Request.MapPath(Configuration.ViewPaths[0])).GetFiles())
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.WriteEncodedText(fi.Name);
                    writer.RenderEndTag();
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write(fi.Length);
                    writer.RenderEndTag();
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (deletable)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, fi.Name, true));
                        writer.RenderBeginTag(HtmlTextWriterTag.A);
                        writer.Write("Delete");
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }
            writer.RenderEndTag();
            if (Configuration.UploadPaths.Length > 0)
                base.RenderContents(writer);
        }
    }
}
