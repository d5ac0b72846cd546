// Stand-in for Krystalware.SlickUpload.Controls.SlickUpload: a file box posted with the page's form; the
// posted file is saved under UploadLocation at the path the FileNameGenerator type names and UploadComplete
// is raised. The client object kw.get(id) offers get_Files(), submit() and cancel() as the pages call them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using Krystalware.SlickUpload.Providers;
using Krystalware.SlickUpload.Status;

namespace Krystalware.SlickUpload.Controls
{
    public class UploadStatusEventArgs : EventArgs
    {
        public UploadStatusEventArgs(IList<UploadedFile> uploadedFiles, UploadStatus status)
        {
            UploadedFiles = uploadedFiles;
            Status = status;
        }

        public IList<UploadedFile> UploadedFiles { get; private set; }
        public UploadStatus Status { get; private set; }
    }

    public delegate void UploadStatusEventHandler(object sender, UploadStatusEventArgs e);

    public class SlickUpload : Control, IPostBackDataHandler
    {
        const string ClientScript =
            "var kw = kw || { get: function (id) { var box = document.getElementById(id); return {"
            + " get_Files: function () { return box.files || []; },"
            + " submit: function () { box.form.submit(); },"
            + " cancel: function () { box.value = ''; } }; } };";

        UploadStatusEventArgs _completed;

        public event UploadStatusEventHandler UploadComplete;

        /// <summary>The folder the files are saved in, e.g. ~/App_Data/uploads.</summary>
        public string UploadLocation { get { return (string)ViewState["UploadLocation"] ?? "~/App_Data/uploads"; } set { ViewState["UploadLocation"] = value; } }
        /// <summary>The type (an IFileNameGenerator) that names each saved file.</summary>
        public string FileNameGenerator { get { return (string)ViewState["FileNameGenerator"]; } set { ViewState["FileNameGenerator"] = value; } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
            if (Page.Form != null)
                Page.Form.Enctype = "multipart/form-data";
            Page.ClientScript.RegisterClientScriptBlock(typeof(SlickUpload), "kw", ClientScript, true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            HttpPostedFile posted = Page.Request.Files[UniqueID];
            if (posted == null || string.IsNullOrEmpty(posted.FileName))
                return false;
            UploadedFile file = new UploadedFile(Path.GetFileName(posted.FileName.Replace('\\', '/')), posted.ContentLength);
            file.LocationInfo["fileName"] = string.Empty;
            UploadStatus status;
            try
            {
                IFileNameGenerator generator = (IFileNameGenerator)Activator.CreateInstance(BuildManager.GetType(FileNameGenerator, true));
                string path = Path.Combine(Page.Server.MapPath(UploadLocation), generator.GenerateFileName(file));
                file.LocationInfo["fileName"] = path;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                posted.SaveAs(path);
                status = new UploadStatus(UploadState.Complete, null);
            }
            catch (Exception ex)
            {
                status = new UploadStatus(UploadState.Failed, ex.Message);
            }
            _completed = new UploadStatusEventArgs(new List<UploadedFile> { file }, status);
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
            if (UploadComplete != null)
                UploadComplete(this, _completed);
        }
    }
}
