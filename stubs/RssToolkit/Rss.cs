// Stand-in for RssToolkit.Rss: an RSS 2.0 document (channel, image, items, guids) written out as XML with System.Xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RssToolkit.Rss
{
    public enum DocumentType
    {
        Rss,
    }

    public class RssDocument
    {
        public string Version { get; set; }
        public RssChannel Channel { get; set; }

        /// <summary>The document as RSS 2.0 XML, with an XML declaration.</summary>
        public string ToXml(DocumentType type)
        {
            var sw = new StringWriter();
            using (var w = XmlWriter.Create(sw, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartDocument();
                w.WriteStartElement("rss");
                w.WriteAttributeString("version", Version ?? "2.0");
                if (Channel != null)
                    Channel.Write(w);
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            return sw.ToString();
        }

        internal static void WriteOptional(XmlWriter w, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                w.WriteElementString(name, value);
        }
    }

    public class RssChannel
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
        public string PubDate { get; set; }
        public string LastBuildDate { get; set; }
        public string WebMaster { get; set; }
        public RssImage Image { get; set; }
        public List<RssItem> Items { get; set; }

        internal void Write(XmlWriter w)
        {
            w.WriteStartElement("channel");
            // title, link and description are required in a channel, so they are written even when empty.
            w.WriteElementString("title", Title ?? string.Empty);
            w.WriteElementString("link", Link ?? string.Empty);
            w.WriteElementString("description", Description ?? string.Empty);
            RssDocument.WriteOptional(w, "pubDate", PubDate);
            RssDocument.WriteOptional(w, "lastBuildDate", LastBuildDate);
            RssDocument.WriteOptional(w, "webMaster", WebMaster);
            if (Image != null)
                Image.Write(w, this);
            if (Items != null)
                foreach (RssItem item in Items)
                    item.Write(w);
            w.WriteEndElement();
        }
    }

    public class RssImage
    {
        public string Url { get; set; }

        /// <summary>RSS 2.0 wants an image's title and link too; they are the channel's.</summary>
        internal void Write(XmlWriter w, RssChannel channel)
        {
            w.WriteStartElement("image");
            w.WriteElementString("url", Url ?? string.Empty);
            w.WriteElementString("title", channel.Title ?? string.Empty);
            w.WriteElementString("link", channel.Link ?? string.Empty);
            w.WriteEndElement();
        }
    }

    public class RssItem
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
        public RssGuid Guid { get; set; }

        internal void Write(XmlWriter w)
        {
            w.WriteStartElement("item");
            RssDocument.WriteOptional(w, "title", Title);
            RssDocument.WriteOptional(w, "link", Link);
            RssDocument.WriteOptional(w, "description", Description);
            if (Guid != null)
                Guid.Write(w);
            w.WriteEndElement();
        }
    }

    public class RssGuid
    {
        public string Text { get; set; }

        /// <summary>A guid that is no absolute URL is marked as no permalink, as RSS 2.0 asks.</summary>
        internal void Write(XmlWriter w)
        {
            w.WriteStartElement("guid");
            if (!Uri.IsWellFormedUriString(Text ?? string.Empty, UriKind.Absolute))
                w.WriteAttributeString("isPermaLink", "false");
            w.WriteString(Text ?? string.Empty);
            w.WriteEndElement();
        }
    }
}
