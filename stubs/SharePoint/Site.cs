// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint): site collections, webs and features, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.WebPartPages;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// A site collection holds a root web, and each web holds child webs, lists, fields, content
    /// types and features, all kept in object lists. A site opened from a URL takes the collection
    /// whose path is the longest match, and webs and files are found by walking these lists.
    /// Dispose, Close and SPWeb.Update do nothing, and activating the publishing web feature on a
    /// web provisions that web.
    /// </summary>
    public class SPException : Exception
    {
        public SPException(string message) : base(message) { }
    }

    static class Paths
    {
        internal static bool IsUnder(string path, string root)
        {
            return root == "/" || path.Equals(root, StringComparison.OrdinalIgnoreCase) || path.StartsWith(root + "/", StringComparison.OrdinalIgnoreCase);
        }

        internal static string Combine(string root, string relative) { return root.TrimEnd('/') + "/" + relative.Trim('/'); }
    }

    public class SPSite : IDisposable
    {
        readonly string requestPath;

        internal SPSite(SPWebApplication app, string path, string title, string template)
        {
            WebApplication = app;
            ServerRelativeUrl = path;
            Features = new SPFeatureCollection(this);
            RootWeb = new SPWeb(this, null, path, title, template);
            RootWeb.ProvisionSiteCollection();
        }

        /// <summary>Opens the site collection whose URL is the longest prefix of requestUrl.</summary>
        public SPSite(string requestUrl)
        {
            var uri = new Uri(requestUrl);
            requestPath = Uri.UnescapeDataString(uri.AbsolutePath);
            var site = SPWebApplication.Find(uri).Sites.Sites.Where(s => Paths.IsUnder(requestPath, s.ServerRelativeUrl))
                .OrderByDescending(s => s.ServerRelativeUrl.Length).FirstOrDefault()
                ?? throw new FileNotFoundException(string.Format("The site {0} could not be found.", requestUrl));
            WebApplication = site.WebApplication;
            ServerRelativeUrl = site.ServerRelativeUrl;
            Features = site.Features;
            RootWeb = site.RootWeb;
        }

        public SPWebApplication WebApplication { get; }
        public string ServerRelativeUrl { get; }
        public string Url => UrlOf(ServerRelativeUrl);
        public SPWeb RootWeb { get; }
        public SPFeatureCollection Features { get; }
        public IEnumerable<SPWeb> AllWebs => RootWeb.SelfAndDescendants();

        internal string UrlOf(string serverRelativeUrl)
        {
            return WebApplication.Url.GetLeftPart(UriPartial.Authority) + (serverRelativeUrl == "/" ? string.Empty : serverRelativeUrl);
        }

        public SPWeb OpenWeb()
        {
            if (requestPath == null) return RootWeb;
            return AllWebs.Where(w => Paths.IsUnder(requestPath, w.ServerRelativeUrl)).OrderByDescending(w => w.ServerRelativeUrl.Length).First();
        }

        public SPWeb OpenWeb(string strUrl)
        {
            var path = strUrl.StartsWith("/") ? strUrl : Paths.Combine(ServerRelativeUrl, strUrl);
            return AllWebs.FirstOrDefault(w => w.ServerRelativeUrl.Equals(path.Length > 1 ? path.TrimEnd('/') : path, StringComparison.OrdinalIgnoreCase))
                ?? throw new FileNotFoundException(string.Format("The web {0} could not be found.", path));
        }

        public SPWeb OpenWeb(Guid gWebId)
        {
            return AllWebs.FirstOrDefault(w => w.ID == gWebId) ?? throw new FileNotFoundException(string.Format("The web {0} could not be found.", gWebId));
        }

        internal IEnumerable<SPFile> AllFiles => AllWebs.SelectMany(w => w.Lists).SelectMany(l => l.RootFolder.Files);

        /// <summary>
        /// Does nothing here; SharePoint's SPSite.Dispose frees the unmanaged resources the object
        /// holds.
        /// </summary>
        public void Dispose() { }
    }

    public class SPWeb : IDisposable
    {
        internal SPWeb(SPSite site, SPWeb parent, string serverRelativeUrl, string title, string template)
        {
            Site = site;
            ParentWeb = parent;
            ServerRelativeUrl = serverRelativeUrl;
            Title = title;
            WebTemplate = template;
            Webs = new SPWebCollection(this);
            Lists = new SPListCollection(this);
            Fields = new SPFieldCollection(this, null);
            ContentTypes = new SPContentTypeCollection(this, null);
            Features = new SPFeatureCollection(this);
        }

        public Guid ID { get; } = Guid.NewGuid();
        public string Title { get; set; }
        public string WebTemplate { get; }
        public string Name => ServerRelativeUrl.Substring(ServerRelativeUrl.LastIndexOf('/') + 1);
        public string ServerRelativeUrl { get; }
        public string Url => Site.UrlOf(ServerRelativeUrl);
        public SPSite Site { get; }
        public SPWeb ParentWeb { get; }
        public SPWebCollection Webs { get; }
        public SPListCollection Lists { get; }
        public SPFieldCollection Fields { get; }
        public SPContentTypeCollection ContentTypes { get; }
        public IEnumerable<SPContentType> AvailableContentTypes => SelfAndParents().SelectMany(w => w.ContentTypes);
        public SPFeatureCollection Features { get; }
        public Hashtable AllProperties { get; } = new Hashtable();
        public string MasterUrl { get; set; }
        public string CustomMasterUrl { get; set; }
        public string AlternateCssUrl { get; set; }
        internal SPFile DefaultPage { get; set; }

        public void SetProperty(object key, object value) { AllProperties[key] = value; }

        /// <summary>
        /// Empty here; in SharePoint, SPWeb.Update writes changes such as the title and master page
        /// URLs to the content database.
        /// </summary>
        public void Update() { }

        public void Delete() { ParentWeb.Webs.Webs.Remove(this); }

        public void Close() { }

        public void Dispose() { }

        /// <summary>Finds a file by its URL, relative to this web or server-relative; null when there is none.</summary>
        public SPFile GetFile(string strUrl)
        {
            var path = strUrl.StartsWith("/") ? strUrl : Paths.Combine(ServerRelativeUrl, strUrl);
            return Site.AllFiles.FirstOrDefault(f => f.ServerRelativeUrl.Equals(path, StringComparison.OrdinalIgnoreCase));
        }

        public SPFile GetFile(Guid uniqueId) { return Site.AllFiles.FirstOrDefault(f => f.UniqueId == uniqueId); }

        public SPLimitedWebPartManager GetLimitedWebPartManager(string pageUrl, PersonalizationScope scope)
        {
            return new SPLimitedWebPartManager(this, GetFile(pageUrl) ?? throw new FileNotFoundException(pageUrl));
        }

        internal IEnumerable<SPWeb> SelfAndParents()
        {
            for (var web = this; web != null; web = web.ParentWeb) yield return web;
        }

        internal IEnumerable<SPWeb> SelfAndDescendants()
        {
            return new[] { this }.Concat(Webs.Webs.ToList().SelectMany(w => w.SelfAndDescendants()));
        }

        internal SPField FindField(Guid id)
        {
            return SelfAndParents().Select(w => w.Fields.Find(id)).FirstOrDefault(f => f != null);
        }

        /// <summary>What a new site collection's root web holds before any feature: content types, fields and lists.</summary>
        internal void ProvisionSiteCollection()
        {
            Fields.AddBuiltIn(SPBuiltInFieldId.Title, "Title", "Text");
            Fields.AddBuiltIn(SPBuiltInFieldId.ContentTypeId, "ContentTypeId", "ContentTypeId");
            Fields.AddBuiltIn(FieldId.ContentType, "ContentType", "Computed");
            Fields.AddBuiltIn(FieldId.AssociatedContentType, "PublishingAssociatedContentType", "Text");
            foreach (var field in PublishingWeb.PagesFields) Fields.AddBuiltIn(field.Key, field.Value, "Text");

            var item = new SPContentType(SPBuiltInContentTypeId.Item, ContentTypes, "Item");
            item.FieldLinks.Add(new SPFieldLink(Fields[SPBuiltInFieldId.Title]));
            ContentTypes.Add(item);
            ContentTypes.Add(new SPContentType(SPBuiltInContentTypeId.Document, ContentTypes, "Document"));
            ContentTypes.Add(new SPContentType(SPBuiltInContentTypeId.Folder, ContentTypes, "Folder"));
            ContentTypes.Add(new SPContentType(ContentTypeId.Page, ContentTypes, "Page"));
            ContentTypes.Add(new SPContentType(ContentTypeId.ArticlePage, ContentTypes, "Article Page"));
            ContentTypes.Add(new SPContentType(ContentTypeId.WelcomePage, ContentTypes, "Welcome Page"));
            ContentTypes.Add(new SPContentType(ContentTypeId.MasterPage, ContentTypes, "Master Page"));
            ContentTypes.Add(new SPContentType(ContentTypeId.PageLayout, ContentTypes, "Page Layout"));

            var gallery = Lists.Add("Master Page Gallery", Paths.Combine(ServerRelativeUrl, "_catalogs/masterpage"), SPBuiltInContentTypeId.Document, SPBuiltInContentTypeId.Folder);
            gallery.EnableModeration = true;
            gallery.Fields.AddCopy(Fields[FieldId.AssociatedContentType]);
            Lists.Add("TaxonomyHiddenList", "The taxonomy hidden list.", SPListTemplateType.GenericList);
        }
    }

    public class SPWebCollection : IEnumerable<SPWeb>
    {
        readonly SPWeb parent;
        internal readonly List<SPWeb> Webs = new List<SPWeb>();

        internal SPWebCollection(SPWeb parent) { this.parent = parent; }

        /// <summary>
        /// Only the path, title and template name are kept; SharePoint provisions the new web from
        /// the template in the given language and with the given permission setting.
        /// </summary>
        public SPWeb Add(string strWebUrl, string strTitle, string strDescription, uint nLCID, string strWebTemplate, bool useUniquePermissions, bool bConvertIfThere)
        {
            var path = Paths.Combine(parent.ServerRelativeUrl, strWebUrl);
            if (parent.Site.AllWebs.Any(w => w.ServerRelativeUrl.Equals(path, StringComparison.OrdinalIgnoreCase)))
                throw new SPException(string.Format("A web site is already at {0}.", path));
            var web = new SPWeb(parent.Site, parent, path, strTitle, strWebTemplate);
            Webs.Add(web);
            return web;
        }

        public SPWeb this[Guid id] => Webs.First(w => w.ID.Equals(id));

        public IEnumerator<SPWeb> GetEnumerator() { return Webs.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SPFeatureReceiverProperties
    {
        public SPFeature Feature { get; set; }
    }

    public abstract class SPFeatureReceiver
    {
        public virtual void FeatureActivated(SPFeatureReceiverProperties properties) { }

        public virtual void FeatureDeactivating(SPFeatureReceiverProperties properties) { }

        public virtual void FeatureUpgrading(SPFeatureReceiverProperties properties, string upgradeActionName, IDictionary<string, string> parameters) { }
    }

    public class SPFeatureDefinition
    {
        public SPObjectStatus Status { get; set; } = SPObjectStatus.Online;
    }

    /// <summary>A feature activated on its Parent: a web application, a site collection or a web.</summary>
    public class SPFeature
    {
        public Guid DefinitionId { get; set; }
        public SPFeatureDefinition Definition { get; set; }
        public object Parent { get; set; }
    }

    public class SPFeatureCollection : IEnumerable<SPFeature>
    {
        readonly object parent;
        readonly List<SPFeature> features = new List<SPFeature>();

        internal SPFeatureCollection(object parent) { this.parent = parent; }

        /// <summary>
        /// A feature that is already active is returned as it is here, whereas SharePoint's Add
        /// throws unless forced. Only the publishing web feature runs any setup, whereas SharePoint
        /// runs each feature's element manifests and receiver.
        /// </summary>
        public SPFeature Add(Guid featureId)
        {
            var feature = features.FirstOrDefault(f => f.DefinitionId == featureId);
            if (feature != null) return feature;
            feature = new SPFeature { DefinitionId = featureId, Definition = new SPFeatureDefinition(), Parent = parent };
            features.Add(feature);
            if (featureId == FeatureIds.OfficePublishingWeb && parent is SPWeb web) PublishingWeb.Provision(web);
            return feature;
        }

        public IEnumerator<SPFeature> GetEnumerator() { return features.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
