using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Synobex.BO.CatalogNS;

namespace Synobex.PlaylistMgmt
{
    /// <summary>
    /// A playlist: a catalog of a site whose products are ads, played in their display order. It is
    /// published to the kiosks of its content distribution groups as an XML file with the media
    /// files of its ads.
    /// </summary>
    public class Playlist : Catalog
    {
        /// <summary>
        /// A file of a content revision: the playlist's XML or a media file, its path under the site's
        /// URL base path on the server and its path on the kiosk.
        /// </summary>
        public struct File4RevisionItem
        {
            public long CatId;
            public string ServerPath;
            public string ClientPath;
        }

        /// <summary>
        /// A new playlist (CatalogID 0).
        /// </summary>
        public Playlist()
        {
        }

        /// <summary>
        /// The stored playlist; NoDataFoundException when there is none with that id.
        /// </summary>
        public Playlist(string DBConnStr, long CatalogID)
            : base(DBConnStr, 0L, CatalogID, null)
        {
        }

        /// <summary>
        /// The stored playlist in the given language, changed in the name of the given user;
        /// NoDataFoundException when there is none.
        /// </summary>
        public Playlist(string DBConnStr, long UserID, long CatalogID, string LanguageID)
            : base(DBConnStr, UserID, CatalogID, LanguageID)
        {
        }

        private DataTable GetItems()
        {
            return SynobexDatabase.GetDataTable(DBConnection, "SELECT cp.lProdId, cp.iDisplayOrder AS DisplayOrder, a.vcDesc AS Description, a.lDuration, a.bLogEnabled, a.vcLogText, " +
                "a.vcActionURL, a.bFullScreenOverride, c.vcFilePath FROM tCatProd cp INNER JOIN tAd a ON a.lProdId = cp.lProdId INNER JOIN tCopy c ON c.lCopyId = a.lCopyId " +
                "WHERE cp.lCatId = ? ORDER BY cp.iDisplayOrder, cp.dtUpdDT", CatalogID);
        }

        /// <summary>
        /// The ads of the playlist in their display order (one table: lProdId, DisplayOrder,
        /// Description and the ad's play settings and file).
        /// </summary>
        public DataSet GetPlaylistItems()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(GetItems());
            return ds;
        }

        /// <summary>
        /// Writes the playlist as &lt;id&gt;.xml in the revision's folder under the content folder.
        /// </summary>
        public void SaveXML2Disk(DirectoryInfo ContentPath, string RevisionNumber)
        {
            DirectoryInfo folder = ContentPath.CreateSubdirectory(RevisionNumber);
            using (XmlWriter xml = XmlWriter.Create(Path.Combine(folder.FullName, CatalogID + ".xml"), new XmlWriterSettings { Indent = true }))
            {
                xml.WriteStartElement("Playlist");
                xml.WriteAttributeString("id", CatalogID.ToString());
                xml.WriteAttributeString("name", DisplayName);
                xml.WriteAttributeString("description", Description);
                xml.WriteAttributeString("language", LanguageID);
                foreach (DataRow row in GetItems().Rows)
                {
                    xml.WriteStartElement("Ad");
                    xml.WriteAttributeString("id", row["lProdId"].ToString());
                    xml.WriteAttributeString("order", row["DisplayOrder"].ToString());
                    xml.WriteAttributeString("file", row["vcFilePath"].ToString());
                    xml.WriteAttributeString("duration", row["lDuration"].ToString());
                    xml.WriteAttributeString("fullscreen", row["bFullScreenOverride"].ToString());
                    xml.WriteAttributeString("log", row["bLogEnabled"].ToString());
                    xml.WriteAttributeString("logtext", row["vcLogText"].ToString());
                    xml.WriteAttributeString("url", row["vcActionURL"].ToString());
                    xml.WriteString(row["Description"].ToString());
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// The media files of the playlist's ads, each once: on the server under the site's URL base
        /// path, on the kiosk under its content folder (the same path with backslashes).
        /// </summary>
        public List<File4RevisionItem> GetListOfMediaFiles()
        {
            List<File4RevisionItem> files = new List<File4RevisionItem>();
            List<string> paths = new List<string>();
            foreach (DataRow row in GetItems().Rows)
            {
                string path = row["vcFilePath"].ToString();
                if (paths.Contains(path))
                    continue;
                paths.Add(path);
                File4RevisionItem file = new File4RevisionItem();
                file.CatId = CatalogID;
                file.ServerPath = path;
                file.ClientPath = path.Replace('/', '\\');
                files.Add(file);
            }
            return files;
        }
    }
}
