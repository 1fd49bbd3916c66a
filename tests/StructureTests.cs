/*
 * Integration tests for the structure feature: they build sites through `Farm`, run
 * `StructureEventReceiver` activation and named upgrade actions, and then check the SharePoint
 * objects that result. These objects are the term set, site columns, content types, the Pages
 * list, the master page and the welcome page. One test swaps the hive folder through the
 * `SHAREPOINT_HIVE` environment variable so that master-page HTML can be re-uploaded. Another
 * checks that removing a field from a view is harmless when repeated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.Taxonomy;
using PELLATOR.Common;
using PELLATOR.Web.Features.Structure;
using PELLATOR.WebParts;
using Xunit;

namespace PELLATOR.Tests
{
    public class StructureTests
    {
        [Fact]
        public void ActivationBuildsTheSiteStructure()
        {
            var site = Farm.NewSite("structure");
            // This subweb exists before activation. The later check that `/Category` is the only
            // subweb expects activation to remove it.
            site.RootWeb.Webs.Add("Old", "Old", "", 1033, "STS#1", false, false);
            Farm.Activate(new StructureEventReceiver(), site.Features.Add(Constants.Features.Structure));
            // A second structured site uses the same keyword term store. The term checks below
            // therefore also confirm that a repeated build leaves a single group with exactly two
            // top-level terms.
            Farm.StructuredSite("structure-second");
            var web = site.RootWeb;

            var store = new TaxonomySession(site).DefaultKeywordsTermStore;
            var termSet = store.Groups.Single(g => g.Id == Constants.Taxonomy.GroupId).TermSets.Single();
            Assert.Equal(new[] { Constants.Taxonomy.ParentTerm.Id, Constants.Taxonomy.AnotherTerm.Id }, termSet.Terms.Select(t => t.Id));
            var parent = termSet.GetTerm(Constants.Taxonomy.ParentTerm.Id);
            Assert.Equal(new[] { "Child Term", "Another Child Term" }, parent.Terms.Select(t => t.Name));
            // The custom sort order is the child term ids joined by colons, in the same order as
            // the names asserted above: Child Term first, then Another Child Term.
            Assert.Equal(string.Join(":", parent.Terms.Select(t => t.Id)), parent.CustomSortOrder);

            Assert.Equal(new[] { "/Category" }, web.Webs.Select(w => w.ServerRelativeUrl));
            var taxonomy = (TaxonomyField)web.Fields[Constants.SiteColumns.TaxField.Id];
            Assert.Equal(Constants.Taxonomy.TermSetId, taxonomy.TermSetId);
            Assert.Equal(store.Id, taxonomy.SspId);
            // The taxonomy column's hidden note field is expected under this internal name, and
            // its lookup list must be the site's TaxonomyHiddenList.
            Assert.Equal("TaxonomyField_note", web.Fields[taxonomy.TextField].InternalName);
            Assert.Equal(web.Lists["TaxonomyHiddenList"].ID.ToString(), taxonomy.LookupList);

            var article = web.ContentTypes.Single(c => c.Name == "Rollup Article");
            // The id is the Page content type id, then "00", then 32 hex digits. This is the same
            // parent-00-GUID scheme that UtilitiesTests checks for `GetContentTypeId`.
            Assert.Equal(ContentTypeId.Page + "00B7851C16669A4296880F04D10E833F11", article.Id.ToString());
            // `Subset` passes when the second set lies inside the first. All seven columns must be
            // linked to Rollup Article, and further links are allowed.
            Assert.Subset(new HashSet<Guid>(article.FieldLinks.Select(l => l.Id)), new HashSet<Guid> { Constants.SiteColumns.MainContent.Id,
                Constants.SiteColumns.Abstract.Id, Constants.SiteColumns.ThumbnailImage.Id, Constants.SiteColumns.ExternalLink.Id,
                Constants.SiteColumns.RollupDate.Id, Constants.SiteColumns.TaxField.Id, Constants.SiteColumns.CategoryLookup.Id });

            var rollupPages = PublishingWeb.GetPublishingWeb(site.OpenWeb("Category/Rollup")).PagesList;
            // Rollup Article must be first in the new-item order of the rollup Pages list, and the
            // three stock page content types must be gone.
            Assert.Equal("Rollup Article", rollupPages.RootFolder.ContentTypeOrder.First().Name);
            Assert.DoesNotContain(rollupPages.ContentTypes, c => c.Name == "Page" || c.Name == "Article Page" || c.Name == "Welcome Page");
            Assert.True(rollupPages.Fields[FieldId.PublishingPageContent].Hidden);

            var lookupList = web.Lists["Category Lookup"];
            Assert.Equal(new[] { "Rollup Category" }, lookupList.ContentTypes.Select(c => c.Name));
            Assert.Equal(lookupList.ID.ToString(), ((SPFieldLookup)web.Fields[Constants.SiteColumns.CategoryLookup.Id]).LookupList);

            var masterPage = web.GetFile("/_catalogs/masterpage/PELLATORPublishingMasterPage.Master");
            Assert.Equal(SPFileLevel.Published, masterPage.Level);
            // The published master page must be the custom master for every web in the site
            // collection, which includes the `/Category` subwebs.
            Assert.All(site.AllWebs, w => Assert.Equal(masterPage.ServerRelativeUrl, w.CustomMasterUrl));

            var page = PublishingWeb.GetPublishingWeb(web).DefaultPage;
            Assert.Equal("/Pages/rolluparticles.aspx", page.ServerRelativeUrl);
            Assert.Equal("Rollup Articles", page.Item[SPBuiltInFieldId.Title]);
            Assert.Equal(SPModerationStatusType.Approved, page.Item.ModerationInformation.Status);
            // `Assert.Single` fails unless the welcome page holds exactly one shared web part, and
            // then returns that part for the type and title checks.
            var part = Assert.Single(web.GetLimitedWebPartManager(page.ServerRelativeUrl, System.Web.UI.WebControls.WebParts.PersonalizationScope.Shared).WebParts);
            Assert.IsType<ShowStuffFromList>(part);
            Assert.Equal("All Code Rules!", part.Title);
        }

        [Fact]
        public void UpgradeActionsRunByNameUnlessDisabled()
        {
            var site = Farm.StructuredSite("structure-upgrade");
            var feature = site.Features.Single(f => f.DefinitionId == Constants.Features.Structure);
            var receiver = new StructureEventReceiver();
            var view = PublishingWeb.GetPublishingWeb(site.OpenWeb("Category/Rollup")).PagesList.DefaultView;
            // Calls `FeatureUpgrading` as an upgrade action would. Leaving out `enabled` passes an
            // empty parameter dictionary, and any other value is sent as the `Enabled` parameter.
            void Upgrade(string action, string enabled = null) =>
                receiver.FeatureUpgrading(new SPFeatureReceiverProperties { Feature = feature }, action,
                    enabled == null ? new Dictionary<string, string>() : new Dictionary<string, string> { { "Enabled", enabled } });

            Upgrade("VersionTwo", "false");
            // After VersionTwo was disabled and VersionNext ran, the view still has no ContentType
            // field.
            Upgrade("VersionNext");
            Assert.DoesNotContain("ContentType", view.ViewFields.Cast<string>());
            Upgrade("VersionTwo");
            // Running VersionTwo a second time, now with `Enabled` set to `true`, still leaves
            // exactly one ContentType view field, so the action must not add a duplicate.
            Upgrade("VersionTwo", "true");
            Assert.Single(view.ViewFields.Cast<string>(), "ContentType");
            // An unknown action name throws `ArgumentException` for `upgradeActionName`. With the
            // `Enabled` value `maybe`, the same unknown name raises nothing.
            Assert.Throws<ArgumentException>("upgradeActionName", () => Upgrade("VersionThree"));
            Upgrade("VersionThree", "maybe");
        }

        [Fact]
        public void UpdatePageHTMLUploadsTheHiveFilesAgain()
        {
            var site = Farm.StructuredSite("structure-html");
            // The fake hive lives under the temp folder and mirrors
            // `TEMPLATE/LAYOUTS/PELLATOR.Web/MasterPages`. `SHAREPOINT_HIVE` is then pointed at it
            // so that `UpdatePageHTML` reads the changed master page from here.
            var hive = Path.Combine(Path.GetTempPath(), "pellator-tests", "hive");
            var folder = Path.Combine(hive, "TEMPLATE", "LAYOUTS", "PELLATOR.Web", "MasterPages");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "PELLATORPublishingMasterPage.Master"), "<%@ Master %>changed");
            Environment.SetEnvironmentVariable("SHAREPOINT_HIVE", hive);
            try
            {
                site.RootWeb.UpdatePageHTML(Constants.Misc.MasterPageRelativePath);
                var file = site.RootWeb.GetFile("/_catalogs/masterpage/PELLATORPublishingMasterPage.Master");
                Assert.Equal(SPFileLevel.Published, file.Level);
                // The uploaded content is read back from the temp path named after the site, and
                // must match the text written into the hive.
                Assert.Equal("<%@ Master %>changed", File.ReadAllText(Path.Combine(Path.GetTempPath(), "pellator-tests", "structure-html", "_catalogs", "masterpage", "PELLATORPublishingMasterPage.Master")));

                File.WriteAllText(Path.Combine(folder, "Unknown.Master"), "");
                // An extra `.Master` file in the hive folder is expected to make the upload throw
                // `NullReferenceException`.
                Assert.Throws<NullReferenceException>(() => site.RootWeb.UpdatePageHTML(Constants.Misc.MasterPageRelativePath));
            }
            finally
            {
                // The environment variable is process-wide. Clearing it and deleting the hive
                // keeps the next tests off this folder, and the assembly's disabled
                // parallelisation keeps other tests from seeing it in the meantime.
                Environment.SetEnvironmentVariable("SHAREPOINT_HIVE", null);
                Directory.Delete(hive, true);
            }
        }

        [Fact]
        public void RemoveFieldTakesTheFieldOffTheView()
        {
            var site = Farm.NewSite("structure-view");
            var list = site.RootWeb.Lists["TaxonomyHiddenList"];
            var title = list.Fields[SPBuiltInFieldId.Title];
            list.DefaultView.RemoveField(title);
            // The second removal of a field no longer in the view must not throw. The emptiness
            // check expects Title to be the default view's only field.
            list.DefaultView.RemoveField(title);
            Assert.Empty(list.DefaultView.ViewFields.Cast<string>());
        }
    }
}
