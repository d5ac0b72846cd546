/*
 * Serves an RSS 2.0 feed for the feed id in the query string. Page_Load loads a Feed, picks a
 * channel title from its mode, and fills a channel from CreateRssDocument with one item per feed
 * entry. It then serializes the document with GetXml and sends it through WriteToPage, which ends
 * the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.IO;
using serverlib.Feeds;
using RssToolkit.Rss;

public partial class FeedPage : System.Web.UI.Page
{
    public string GetServerUrl()
    {
        string url = Request.Url.ToString();
        url = url.Substring(0, url.LastIndexOf('/'));
        return url;
    }

    /// <summary>
    /// Returns a channel whose items list is empty for the caller to fill. PubDate and
    /// LastBuildDate share one timestamp, and Link is the full request URL, query string included.
    /// </summary>
    public RssDocument CreateRssDocument(string title, string description, string image)
    {
        RssDocument doc;

        string rssDate;

        doc = new RssDocument();

        rssDate = UtilityFunctions.MakeRssDate(DateTime.Now);

        doc.Channel = new RssChannel();

        doc.Version = "2.0";
        doc.Channel.Title = title;
        doc.Channel.Description = description;
        doc.Channel.Image = new RssImage();
        doc.Channel.Image.Url = image;
        doc.Channel.PubDate = rssDate;
        doc.Channel.LastBuildDate = rssDate;
        doc.Channel.WebMaster = "support@dormero.example";
        doc.Channel.Link = Request.Url.ToString();
        doc.Channel.Items = new List<RssItem>();

        return doc;
    }

    public string GetXml(RssDocument doc, RssToolkit.Rss.DocumentType type)
    {
        string xml = doc.ToXml(type);

        // Reparses the toolkit's output so the XML declaration's encoding can be set before the
        // document is saved again.
        var outer = new XmlDocument();
        outer.LoadXml(xml);

        if (outer.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
        {
            // Sets the encoding="" attribute.
            ((XmlDeclaration)outer.FirstChild).Encoding = "utf-8";
        }

        // The capacity is only a starting size, and the stream grows if the saved bytes need more
        // room.
        using (var ms = new MemoryStream(outer.InnerXml.Length * 2 + 1))
        {
            outer.Save(ms);
            xml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        outer = null;

        return xml;
    }

    public void WriteToPage(string xml)
    {
        HttpResponse r = HttpContext.Current.Response;

        // Clear discards anything already buffered, so the response holds only the feed XML, and
        // End stops the rest of the page from running.
        r.Clear();
        r.ContentType = "application/rss+xml";
        r.Write(xml);
        r.End();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string id = Request.QueryString["id"];

        // Only a missing id is rejected here, so an empty id still reaches the Feed constructor.
        if (id == null)
        {
            throw new Exception("feed id not found in query string");
        }

        Feed feed = new Feed(id, this.ResolveClientUrl("~/"));

        string title;

        // Each kind of feed has four modes that share one title. Any other mode leaves the title
        // empty, so the channel title becomes " Feed for [name]".
        switch (feed.mode)
        {
            case FeedMode.Heartbeat_K:
            case FeedMode.Heartbeat_P:
            case FeedMode.Heartbeat_S:
            case FeedMode.Heartbeat_G:
                title = "Heartbeat";
                break;

            case FeedMode.StatusChange_K:
            case FeedMode.StatusChange_P:
            case FeedMode.StatusChange_S:
            case FeedMode.StatusChange_G:
                title = "Status Changes";
                break;

            case FeedMode.StatsSession_K:
            case FeedMode.StatsSession_P:
            case FeedMode.StatsSession_S:
            case FeedMode.StatsSession_G:
                title = "Session Stats";
                break;

            default:
                title = String.Empty;
                break;
        }

        title += " Feed for [" + feed.dataName + "]";

        string image = ResolveClientUrl("~/images/logo.png");

        RssDocument doc = CreateRssDocument(title, "DormeRo Server RSS Feed", image);

        foreach(FeedItem item in feed.items.arr)
        {
            RssItem rssItem = new RssItem();
            RssGuid guid = new RssGuid();
            // Prefixes the item's userData with the numeric mode, so mode 5 with userData "abc"
            // gives "5.abc".
            guid.Text = ((int)feed.mode).ToString() + '.' + item.userData;

            rssItem.Guid = guid;
            rssItem.Title = item.head;
            rssItem.Description = item.body;
            rssItem.Link = item.link;

            doc.Channel.Items.Add(rssItem);
        }

        {
            var xml = GetXml(doc, RssToolkit.Rss.DocumentType.Rss);
            WriteToPage(xml);
        }
    }
}
