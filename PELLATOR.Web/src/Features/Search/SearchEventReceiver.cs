/*
 * Configures search for a web application when a feature scoped to that web application is
 * activated. It picks one site collection and finds its search service application, then resets
 * that application. It sets up a search center and makes the crawl account the default. It stores
 * the search center URL and search box settings on the root web. It then maps three managed
 * properties, adds a result source limited to one content type and a content source for the site,
 * and finally saves the application. The steps throw plain Exceptions when a required piece is
 * missing, and deactivation does nothing.
 */
using Microsoft.Office.Server.Search.Administration;
using Microsoft.Office.Server.Search.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Publishing;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace PELLATOR.Web.Features.Search
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("93bcf1ed-937d-43f9-9375-27d17a7feff7")]
    public class SearchEventReceiver : SPFeatureReceiver
    {
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            // The as cast gives null when the parent is not an SPWebApplication, and the next line
            // then throws NullReferenceException, so the feature must be scoped to a web
            // application.
            var webApp = properties.Feature.Parent as SPWebApplication;
            // SingleOrDefault throws when there is no root site collection and more than one other
            // exists. Every site collection that the enumeration opens is disposed, the chosen one
            // when the method ends.
            var sites = webApp.Sites.ToList();
            // Example: with only /sites/a present, no URL equals "/", so SingleOrDefault picks
            // /sites/a. With no collections at all, site is null.
            using var site = sites.FirstOrDefault(s => s.ServerRelativeUrl.Equals("/")) ?? sites.SingleOrDefault();
            sites.Where(s => s != site).ToList().ForEach(s => s.Dispose());

            // The dispose step runs before this check, so an empty web application reaches this
            // point with nothing opened.
            if (site == null)
                throw new Exception("There are no site collections in the web application.");

            var searchApp = Common.Utilities.GetSearchApplication(site);

            if (searchApp == null)
                throw new Exception("The search service application was not found.");

            // The reset runs before any setting below, so everything configured afterwards is
            // applied to the reset application.
            searchApp.Reset(false, true);

            var content = new Content(searchApp);

            if (content == null)
                throw new Exception("The content object was not found.");

            var schema = new Schema(searchApp);

            if (schema == null)
                throw new Exception("The schema object was not found.");

            // Example: domain CORP and user name searchadmin give CORP\searchadmin. The same
            // account is handed to the search center and later set as the default crawl account.
            var account = string.Format(@"{0}\{1}", Environment.UserDomainName, Common.Constants.Search.Admin.Username);
            // The search center's server-relative URL is the base for every search URL set below.
            using var searchCenter = Common.Utilities.EnsureSearchCenter(
                webApp,
                Common.Constants.Search.SearchCenter.Url,
                Common.Constants.Search.SearchCenter.Title,
                account,
                Common.Constants.Search.Admin.Username,
                "search.admin@portal.example");

            // The crawl account's password is a setting of the web application, kept in its
            // property bag under PELLATORCrawlAccountPassword.
            var setting = webApp.Properties["PELLATORCrawlAccountPassword"] as string;

            if (string.IsNullOrEmpty(setting))
                throw new Exception("The crawl account password is not set on the web application.");

            var password = new SecureString();

            // A SecureString is filled with AppendChar, so the setting is copied in one character
            // at a time.
            setting.ToList().ForEach(x => password.AppendChar(x));

            content.SetDefaultGatheringAccount(account, password);

            // Update(true) persists the contact e-mail on the search service object.
            SearchService.Service.ContactEmail = "search.admin@portal.example";
            SearchService.Service.Update(true);

            // Example: a search center at /search gives /search/pages, and the search box then
            // points to /search/pages/results.aspx.
            var searchUrl = searchCenter.ServerRelativeUrl + "/pages";

            searchApp.SearchCenterUrl = searchUrl;
            // Both the web URL key and the site URL key get the same pages URL.
            site.RootWeb.AllProperties[Common.Constants.Search.System.SearchCenterWebURLKey] = searchUrl;
            site.RootWeb.AllProperties[Common.Constants.Search.System.SearchCenterSiteURLKey] = searchUrl;

            var sharedSearchBoxSettings = new SharedSearchBoxSettings(false, searchUrl + "/results.aspx", false);

            site.RootWeb.SetProperty(Common.Constants.Search.System.SearchCenterSettingsKey, sharedSearchBoxSettings.Serialize());
            // One Update saves both the AllProperties entries and the serialized search box
            // settings on the root web.
            site.RootWeb.Update();

            // Each call pairs a crawled property with a Text managed property. The first one
            // supplies the content type id field that the result source query filters on.
            Common.Utilities.EnsureSearchProperty(schema, Common.Constants.Search.System.CrawledPropertyContentTypeId, Common.Constants.Search.ManagedProperties.PELLATORContentTypeId, ManagedDataType.Text);
            Common.Utilities.EnsureSearchProperty(schema, Common.Constants.Search.CrawledProperties.Abstract, Common.Constants.Search.ManagedProperties.Abstract, ManagedDataType.Text);
            Common.Utilities.EnsureSearchProperty(schema, Common.Constants.Search.CrawledProperties.CategoryLookup, Common.Constants.Search.ManagedProperties.CategoryLookup, ManagedDataType.Text);

            // The id is derived from the publishing Page content type and the rollup article id.
            // It is put into the query template together with the managed property name, so the
            // result source matches items of that content type.
            var contentType = Common.Utilities.GetContentTypeId(ContentTypeId.Page, Common.Constants.ContentTypes.RollupArticle.Id);

            var query = string.Format(Common.Constants.Search.Source.QueryTemplateFormat, Common.Constants.Search.ManagedProperties.PELLATORContentTypeId, contentType);

            Common.Utilities.EnsureResultSource(searchApp, Common.Constants.Search.Source.Name, query);

            // The content source uses the chosen site collection's URL, so the crawl covers the
            // collection picked above.
            Common.Utilities.EnsureContentSource(searchApp, site.Url, Common.Constants.Search.Source.ContentSource);

            // Saves the search application's pending changes, including the SearchCenterUrl set
            // above.
            searchApp.Update(true);
        }


        /// <summary>
        /// Empty, so deactivating leaves all of the search configuration in place.
        /// </summary>
        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }
    }
}
