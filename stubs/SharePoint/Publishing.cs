// Stand-in for SharePoint Server 2013 publishing (Microsoft.SharePoint.Publishing): publishing webs, their Pages
// library, page layouts from the master page gallery and publishing pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;

namespace Microsoft.SharePoint.Publishing
{
    public static class ContentTypeId
    {
        public static readonly SPContentTypeId Page = new SPContentTypeId("0x010100C568DB52D9D0A14D9B2FDCC96666E9F2007948130EC3DB064584E219954237AF39");
        public static readonly SPContentTypeId ArticlePage = new SPContentTypeId(Page + "01");
        public static readonly SPContentTypeId WelcomePage = new SPContentTypeId(Page + "02");
        public static readonly SPContentTypeId MasterPage = new SPContentTypeId("0x010105");
        public static readonly SPContentTypeId PageLayout = new SPContentTypeId("0x010106");
    }

    public static class FieldId
    {
        public static readonly Guid ContentType = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b01");
        public static readonly Guid AssociatedContentType = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b02");
        public static readonly Guid ByLine = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b03");
        public static readonly Guid ArticleDate = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b04");
        public static readonly Guid SummaryLinks = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b05");
        public static readonly Guid SummaryLinks2 = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b06");
        public static readonly Guid PublishingPageImage = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b07");
        public static readonly Guid PublishingImageCaption = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b08");
        public static readonly Guid PublishingPageContent = new Guid("8c2a52f1-07a4-4d3e-9d6b-6f1f5a3c0b09");
    }

    public static class FeatureIds
    {
        public static readonly Guid OfficePublishingSite = new Guid("3a1f5d2e-6b47-4c18-9e0f-2d6c8b7a5e01");
        public static readonly Guid OfficePublishingWeb = new Guid("3a1f5d2e-6b47-4c18-9e0f-2d6c8b7a5e02");
    }

    public class PublishingWeb
    {
        internal static readonly Dictionary<Guid, string> PagesFields = new Dictionary<Guid, string>
        {
            { FieldId.ByLine, "ArticleByLine" }, { FieldId.ArticleDate, "ArticleStartDate" }, { FieldId.SummaryLinks, "SummaryLinks" },
            { FieldId.SummaryLinks2, "SummaryLinks2" }, { FieldId.PublishingPageImage, "PublishingPageImage" },
            { FieldId.PublishingImageCaption, "PublishingImageCaption" }, { FieldId.PublishingPageContent, "PublishingPageContent" }
        };

        readonly SPWeb web;

        PublishingWeb(SPWeb web) { this.web = web; }

        /// <summary>What activating the publishing web feature gives a web: the Pages library.</summary>
        internal static void Provision(SPWeb web)
        {
            var pages = web.Lists.Add("Pages", Paths.Combine(web.ServerRelativeUrl, "Pages"),
                ContentTypeId.Page, ContentTypeId.ArticlePage, ContentTypeId.WelcomePage);
            pages.EnableModeration = true;
            foreach (var id in PagesFields.Keys) pages.Fields.AddCopy(web.FindField(id));
        }

        public static bool IsPublishingWeb(SPWeb web) { return web.Features.Any(f => f.DefinitionId == FeatureIds.OfficePublishingWeb); }

        public static PublishingWeb GetPublishingWeb(SPWeb web)
        {
            if (!IsPublishingWeb(web)) throw new ArgumentException(string.Format("{0} is not a publishing web.", web.Url));
            return new PublishingWeb(web);
        }

        public SPList PagesList => web.Lists["Pages"];

        public SPFile DefaultPage { get => web.DefaultPage; set => web.DefaultPage = value; }

        /// <summary>Every layout of the gallery may be used; the stand-in offers all of them in any case.</summary>
        public void AllowAllPageLayouts(bool resetAllSubsitesToInherit) { }

        public void Update() { }

        public PageLayout[] GetAvailablePageLayouts()
        {
            return web.Site.RootWeb.Lists["Master Page Gallery"].Items
                .Where(i => i.File != null && i.ContentTypeId.IsChildOf(ContentTypeId.PageLayout)).Select(i => new PageLayout(i)).ToArray();
        }

        public PublishingPageCollection GetPublishingPages() { return new PublishingPageCollection(this); }
    }

    public class PageLayout
    {
        public PageLayout(SPListItem listItem) { ListItem = listItem; }

        public SPListItem ListItem { get; }
        public string Name => ListItem.File.Name;

        /// <summary>The id in the associated content type value ";#name;#id;#".</summary>
        internal SPContentTypeId AssociatedContentTypeId =>
            new SPContentTypeId(Convert.ToString(ListItem[FieldId.AssociatedContentType]).Split(new[] { ";#" }, StringSplitOptions.RemoveEmptyEntries)[1]);
    }

    public class PublishingPageCollection
    {
        readonly PublishingWeb web;

        internal PublishingPageCollection(PublishingWeb web) { this.web = web; }

        /// <summary>Adds a page holding the layout's content, of the layout's associated content type.</summary>
        public PublishingPage Add(string name, PageLayout layout)
        {
            var list = web.PagesList;
            var siteContentType = list.ParentWeb.AvailableContentTypes.First(c => c.Id == layout.AssociatedContentTypeId);
            var contentType = list.ContentTypes.FirstOrDefault(c => c.Id.Parent == siteContentType.Id) ?? list.ContentTypes.Add(siteContentType);
            var file = list.RootFolder.Files.Add(name, new MemoryStream(layout.ListItem.File.Content), false);
            file.Item["ContentTypeId"] = contentType.Id;
            return new PublishingPage(file.Item);
        }
    }

    public class PublishingPage
    {
        internal PublishingPage(SPListItem item) { ListItem = item; }

        public SPListItem ListItem { get; }
        public string Name => ListItem.File.Name;
        public string Url => ListItem.File.ServerRelativeUrl;

        public void CheckOut() { ListItem.File.CheckOut(); }
    }

    /// <summary>A page layout's page class: at PreInit it takes the current web's custom master page.</summary>
    public class PublishingLayoutPage : Page
    {
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            MasterPageFile = SPContext.Current.Web.CustomMasterUrl;
        }
    }
}
