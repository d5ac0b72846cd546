using System;
using System.Linq;
using System.Web;

using CS_Utility_Lib;

using serverlib.Kiosks.ServerCommands;


public class ScreenshotImgSvc : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    private Guid ScreenshotID
    {
        get
        {
            String sId = Request.QueryString["ssid"];
            if (String.IsNullOrEmpty(sId))
                return Guid.Empty;

            Guid Id  = Guid.Empty;
            try
            {
                Id = new Guid(sId);
            }
            catch (Exception)
            {
                if (!Utils.TryDecodeGuid(sId, out Id))
                    return Guid.Empty;
            }
            return Id;
        }
    }

    private System.Drawing.Size? Size
    {
        get
        {
            String sSize = Request.QueryString["size"];
            if (String.IsNullOrEmpty(sSize))
                return null;

            int iSize;
            if (!int.TryParse(sSize, out iSize))
                return null;

            switch (iSize)
            {
                case 1: return new System.Drawing.Size(150, 150);
                default: return null;
            }
        }
    }

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(Object sender, EventArgs e)
    {
        // Get output bytes.
        byte[] outputData = GetImageBytes();

        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "image/jpeg";

        Response.CacheControl = "no-cache";
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.Cache.SetNoServerCaching();
        Response.Cache.SetAllowResponseInBrowserHistory(false);
        Response.Charset = String.Empty;

        // Write the data
        if (outputData.Length > 0)
            Response.OutputStream.Write(outputData, 0, outputData.Length);

        Response.Flush();
        Response.End();
    }

    private byte[] GetImageBytes()
    {
        try
        {
            if (GlobalProperties.cUsertoken == null)
                return new byte[0];

            byte[] bytes = Screenshots.GetKioskScreenshot(this.ScreenshotID, GlobalProperties.cUsertoken);

            if (!this.Size.HasValue)
                return bytes;

            System.Drawing.Bitmap bmp;
            using (System.IO.MemoryStream input = new System.IO.MemoryStream(bytes))
            using (bmp = new System.Drawing.Bitmap(input))
            {
                decimal width = (decimal)this.Size.Value.Width;
                decimal height = (decimal)this.Size.Value.Height;
                decimal originalWidth = bmp.Width;
                decimal originalHeight = bmp.Height;

                decimal scale = Math.Min(width / originalWidth, height / originalHeight);

                originalWidth *= scale;
                originalHeight *= scale;

                originalWidth = Math.Round(originalWidth, 0);
                originalHeight = Math.Round(originalHeight, 0);

                using (System.Drawing.Bitmap dest = new System.Drawing.Bitmap((int)originalWidth, (int)originalHeight, bmp.PixelFormat))
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(dest))
                using (System.IO.MemoryStream output = new System.IO.MemoryStream())
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(bmp, 0, 0, (int)originalWidth, (int)originalHeight);

                    dest.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);

                    output.Seek(0, System.IO.SeekOrigin.Begin);

                    bytes = new byte[output.Length];
                    output.Read(bytes, 0, bytes.Length);
                }
            }

            return bytes;
        }
        catch (Exception ex)
        {
            GlobalProperties.LogEvent("Failed to load screenshot.\r\n\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
        return new byte[0];
    }
}
