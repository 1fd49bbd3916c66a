using System;
using System.Linq;
using System.Net;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.Office.Server.Search.Administration.Query;
using Microsoft.SharePoint.Publishing;
using PELLATOR.Common;
using PELLATOR.Web.Features.Search;
using Xunit;

namespace PELLATOR.Tests
{
    /// <summary>The first activation, on a site collection that all the search tests share with the farm's one search application.</summary>
    public class SearchSite
    {
        public SearchSite()
        {
            Site = Farm.NewSite("search");
            Site.WebApplication.Properties["PELLATORCrawlAccountPassword"] = "crawl password";
            SearchTests.Activate(Site.WebApplication);
        }

        public Microsoft.SharePoint.SPSite Site { get; }
    }

    public class SearchTests : IClassFixture<SearchSite>
    {
        readonly Microsoft.SharePoint.SPSite site;

        public SearchTests(SearchSite searchSite) { site = searchSite.Site; }

        static SearchServiceApplication Application => (SearchServiceApplication)SearchService.Service.SearchApplications.Single();

        internal static void Activate(Microsoft.SharePoint.Administration.SPWebApplication app)
        {
            Farm.Activate(new SearchEventReceiver(), Farm.WebApplicationFeature(app, Constants.Features.Search));
        }

        [Fact]
        public void ActivationSetsUpSearchForTheRootSiteCollection()
        {
            var center = site.WebApplication.Sites.Single(s => s.ServerRelativeUrl == "/sites/search");
            Assert.Equal("PELLATOR Search", center.RootWeb.Title);
            Assert.Equal("SRCHCEN#0", center.RootWeb.WebTemplate);
            Assert.Equal("/sites/search/pages", site.RootWeb.AllProperties["SRCH_ENH_FTR_URL"]);
            Assert.Contains("/sites/search/pages/results.aspx", (string)site.RootWeb.AllProperties["SRCH_SB_SET_WEB"]);
            Assert.Equal("/sites/search/pages", Application.SearchCenterUrl);
            Assert.Equal("crawl password", new NetworkCredential(string.Empty, Application.DefaultGatheringPassword).Password);

            var schema = new Schema(Application);
            var contentTypeId = schema.AllManagedProperties["PELLATORContentTypeId"];
            Assert.True(contentTypeId.Queryable);
            Assert.Equal("ows_ContentTypeId", contentTypeId.GetMappings().Single().CrawledPropertyName);
            Assert.Equal("ows_CategoryLookup", schema.AllManagedProperties["CategoryLookup"].GetMappings().Single().CrawledPropertyName);

            var federation = new FederationManager(Application);
            var owner = new SearchObjectOwner(SearchObjectLevel.Ssa);
            var source = federation.GetDefaultSource(owner);
            Assert.Equal("PELLATOR Result Source", source.Name);
            Assert.True(source.Active);
            Assert.Equal(federation.ListProviders()["Local SharePoint Provider"].Id, source.ProviderId);
            Assert.Equal("{searchTerms} PELLATORContentTypeId:" + ContentTypeId.Page + "00B7851C16669A4296880F04D10E833F11*", source.QueryTemplate());

            var sources = new Content(Application).ContentSources;
            Assert.Equal(new Uri(site.Url), sources["PELLATOR Content Source"].StartAddresses.Single());
            Assert.DoesNotContain(new Uri(site.Url), sources["Local SharePoint sites"].StartAddresses);
        }

        [Fact]
        public void SecondActivationUpdatesAndAnEmptyWebApplicationOrAMissingPasswordFails()
        {
            var federation = new FederationManager(Application);
            var owner = new SearchObjectOwner(SearchObjectLevel.Ssa);
            federation.GetSourceByName("PELLATOR Result Source", owner).QueryTransform.QueryTemplate = "changed";
            var crawls = new Content(Application).ContentSources["PELLATOR Content Source"].FullCrawlCount;

            Activate(site.WebApplication);

            Assert.Single(Application.ManagedPropertiesNamed("Abstract"));
            Assert.Contains("PELLATORContentTypeId:", federation.GetSourceByName("PELLATOR Result Source", owner).QueryTemplate());
            Assert.Single(new Content(Application).ContentSources, s => s.Name == "PELLATOR Content Source");
            Assert.Equal(crawls + 1, new Content(Application).ContentSources["PELLATOR Content Source"].FullCrawlCount);
            Assert.Single(site.WebApplication.Sites, s => s.ServerRelativeUrl == "/sites/search");

            var error = Assert.Throws<Exception>(() => Activate(Farm.NewWebApplication("search-empty")));
            Assert.Equal("There are no site collections in the web application.", error.Message);
            error = Assert.Throws<Exception>(() => Activate(Farm.NewSite("search-no-password").WebApplication));
            Assert.Equal("The crawl account password is not set on the web application.", error.Message);
        }

        [Fact]
        public void EnsureMappingAddsAMappingOnce()
        {
            var schema = new Schema(Application);
            schema.AllManagedProperties.Create("MappingTest", ManagedDataType.Text);
            schema.EnsureMapping("MappingTest", "ows_Title", Constants.Search.System.SharePointCategory);
            schema.EnsureMapping("MappingTest", "ows_Title", Constants.Search.System.SharePointCategory);
            schema.EnsureMapping("Missing", "ows_Title", Constants.Search.System.SharePointCategory);

            var mapping = schema.AllManagedProperties["MappingTest"].GetMappings().Single();
            Assert.Equal("ows_Title", mapping.CrawledPropertyName);
            Assert.False(schema.AllManagedProperties.Contains("Missing"));
        }
    }

    static class SearchAssertions
    {
        public static string QueryTemplate(this Source source) { return source.QueryTransform.QueryTemplate; }

        public static ManagedProperty[] ManagedPropertiesNamed(this SearchServiceApplication application, string name)
        {
            return new Schema(application).AllManagedProperties.Where(p => p.Name == name).ToArray();
        }
    }
}
