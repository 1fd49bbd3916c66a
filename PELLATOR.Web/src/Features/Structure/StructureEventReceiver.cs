/*
 * Provisions a site collection when the feature activates. It ensures a term group, a term set and
 * child terms, clears the root web's subwebs and turns on publishing, then builds site columns,
 * two content types, a Category web with a nested Rollup web, a lookup list, a master page, a page
 * layout and a page holding a ShowStuffFromList web part. The steps run in dependency order:
 * content types use columns created before them, the lookup column needs its list, and the page
 * needs its layout. Deactivation does nothing, and upgrades run named actions unless an "Enabled"
 * parameter turns them off.
 */
using PELLATOR.Common;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.Publishing.Fields;
using Microsoft.SharePoint.Taxonomy;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Utilities = PELLATOR.Common.Utilities;
using Constants = PELLATOR.Common.Constants;
using PELLATOR.WebParts;
using System.Web.UI.WebControls.WebParts;

namespace PELLATOR.Web.Features.Structure
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("b8f4f798-27c7-4a2b-be46-08efb782c83a")]
    public class StructureEventReceiver : SPFeatureReceiver
    {
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            // The feature's parent is cast to SPSite, so the feature must be site-scoped; any
            // other scope makes this cast throw InvalidCastException.
            SPSite site = (SPSite)properties.Feature.Parent;
            SPWeb web = site.RootWeb;
            // The same taxonomy session is used for the group, the term set and the child terms,
            // so they all land in one term store.
            TaxonomySession session = new TaxonomySession(site);
            Group group = Utilities.EnsureGroup(session, Constants.Taxonomy.GroupId, Constants.Taxonomy.GroupName);
            // The term set is ensured with two top-level terms keyed by fixed GUIDs, so the term
            // lookup by ID just below can find the parent term.
            TermSet termSet = Utilities.EnsureTermSet(session, group, Constants.Taxonomy.TermSetId, Constants.Taxonomy.TermSetName,
                new Dictionary<Guid, string>
                    {
                        { Constants.Taxonomy.ParentTerm.Id, Constants.Taxonomy.ParentTerm.Name },
                        { Constants.Taxonomy.AnotherTerm.Id, Constants.Taxonomy.AnotherTerm.Name }
                    });

            // The term is fetched by the same GUID used in the dictionary above, and its child
            // terms are then created under it.
            Term parentTerm = termSet.GetTerm(Constants.Taxonomy.ParentTerm.Id);
            Utilities.CreateSubTerms(session, parentTerm, Constants.Taxonomy.ParentTerm.ChildTerms);

            // Delete all subwebs
            Utilities.DeleteAllSubWebs(web);

            // Ensure Publishing features
            Utilities.EnsureFeature(site, FeatureIds.OfficePublishingSite);
            // The site-scoped publishing feature is turned on before the web-scoped one, because
            // the web-level publishing feature depends on the site-level one.
            Utilities.EnsureFeature(web, FeatureIds.OfficePublishingWeb);

            // Add PELLATOR Site Columns
            HtmlField abstractField = Utilities.CreateHTMLSiteColumn(web, Constants.SiteColumns.Abstract.Id,
                Constants.SiteColumns.Abstract.DisplayName, Constants.SiteColumns.Abstract.InternalName,
                Constants.SiteColumns.GroupName);

            HtmlField mainContentField = Utilities.CreateHTMLSiteColumn(web, Constants.SiteColumns.MainContent.Id,
                Constants.SiteColumns.MainContent.DisplayName, Constants.SiteColumns.MainContent.InternalName,
                Constants.SiteColumns.GroupName);

            LinkField externalLink = Utilities.CreateLinkSiteColumn(web, Constants.SiteColumns.ExternalLink.Id,
                Constants.SiteColumns.ExternalLink.DisplayName, Constants.SiteColumns.ExternalLink.InternalName,
                Constants.SiteColumns.GroupName);

            // Rollup Date is a plain DateTime column, so it goes through the generic helper
            // instead of one of the typed helpers around it.
            SPField rollupDate = Utilities.CreateSiteColumn(web, Constants.SiteColumns.RollupDate.Id,
                Constants.SiteColumns.RollupDate.DisplayName, Constants.SiteColumns.RollupDate.InternalName,
                Constants.SiteColumns.GroupName,
                SPFieldType.DateTime);

            SPField imageField = Utilities.CreateImageSiteColumn(web, Constants.SiteColumns.ThumbnailImage.Id,
                Constants.SiteColumns.ThumbnailImage.DisplayName, Constants.SiteColumns.ThumbnailImage.InternalName,
                Constants.SiteColumns.GroupName);

            // This list's ID is passed to the taxonomy column, so the list must exist in the root
            // web when the feature activates.
            SPList taxonomyHiddenList = web.Lists.TryGetList(Constants.Lists.Taxonomy);
            SPField taxonomyField = Utilities.CreateTaxonomySiteColumn(web, Constants.SiteColumns.TaxField.Id,
                Constants.SiteColumns.TaxField.NoteId,
                Constants.SiteColumns.TaxField.DisplayName, Constants.SiteColumns.TaxField.InternalName,
                Constants.SiteColumns.GroupName, termSet, taxonomyHiddenList.ID);


            // Add Content Type for Rollup Posts
            SPContentType rollupPostContentType = Utilities.CreateContentType(web, Constants.ContentTypes.RollupArticle.Id,
                                           Constants.ContentTypes.RollupArticle.Name, Constants.ContentTypes.GroupName,
                                           ContentTypeId.Page,
                                           Constants.SiteColumns.MainContent.Id,
                                           Constants.SiteColumns.Abstract.Id,
                                           Constants.SiteColumns.ThumbnailImage.Id,
                                           Constants.SiteColumns.ExternalLink.Id,
                                           Constants.SiteColumns.RollupDate.Id,
                                           Constants.SiteColumns.TaxField.Id);

            // Add Content Type for Rollup Category
            SPContentType categoryContentType = Utilities.CreateContentType(web, Constants.ContentTypes.RollupCategory.Id,
                               Constants.ContentTypes.RollupCategory.Name,
                               Constants.ContentTypes.GroupName,
                               SPBuiltInContentTypeId.Item,
                               abstractField.Id);

            // Create Category Publishing Site
            SPWeb categoryWeb = Utilities.CreatePublishingSubSite(web, Constants.Webs.Category);

            // Create Rollup Publishing Site
            SPWeb rollupWeb = Utilities.CreatePublishingSubSite(categoryWeb, Constants.Webs.Rollup);

            // Neuter Pages library in Publishing Sites

            Utilities.NeuterPagesLibrary(categoryWeb, categoryContentType);
            // Each Pages library gets the content type for its own level: the Category web gets
            // the category type and the Rollup web gets the rollup article type.
            Utilities.NeuterPagesLibrary(rollupWeb, rollupPostContentType);

            // Create Category list
            SPList lookupList = Utilities.CreateGenericList(web, Constants.Lists.CategoryLookup);
            // The lookup list holds category items, so it takes the same category content type
            // that the Category web's Pages library uses.
            Utilities.AssociateWithContentTypes(lookupList, categoryContentType);

            // Add lookup field to rollup posts
            SPFieldLookup lookupField = Utilities.CreateLookupSiteColumn(web, Constants.SiteColumns.CategoryLookup.Id,
               Constants.SiteColumns.CategoryLookup.DisplayName, Constants.SiteColumns.CategoryLookup.InternalName,
               Constants.SiteColumns.GroupName, lookupList, false, false);
            // The lookup column is added after the rollup content type is created, because the
            // column needs the lookup list, and that list in turn needs the category content type.
            Utilities.AddColumns(rollupPostContentType, lookupField);

            // Upload Publishing master page
            SPFile masterPage = Utilities.AddPageToMasterPageGallery(web, Constants.Misc.MasterPageRelativePath, Constants.MasterPages.PELLATORPublishingMasterPageFileName, Constants.MasterPages.PELLATORPublishingMasterPageTitle, ContentTypeId.MasterPage, null);
            // The uploaded publishing master page is applied to the root web.
            Utilities.SetMasterPage(web, masterPage, string.Empty);

            // Add Page Layouts
            SPFile rollupArticlePageLayout = Utilities.AddPageToMasterPageGallery(web, Constants.Misc.PageLayoutsRelativePath, Constants.PageLayouts.PELLATORWebPartPageLayoutFileName, Constants.PageLayouts.PELLATORWebPartPageLayoutTitle, ContentTypeId.PageLayout, rollupPostContentType);


            #region ShowStuffFromList Web Part

            // Create Rollup page
            PublishingPage rollupArticlesPage = Utilities.CreatePage(web, rollupArticlePageLayout.Item, Constants.Pages.RollupArticleFileName, Constants.Pages.RollupArticleTitle, true);
            // The title set here is the one shown on the web part when it is added to the rollup
            // page.
            var smartWebPart = new ShowStuffFromList() { Title = "All Code Rules!" };

            // The web part is placed in the Top zone of the layout, and the page is then
            // published.
            Utilities.AddWebPartsToPageAndPublish(web, rollupArticlesPage, Constants.WebPartZones.Top, smartWebPart);

            #endregion
        }

        /// <summary>
        /// Deactivation removes nothing, so the columns, content types, webs, lists and pages stay
        /// in place.
        /// </summary>
        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }

        public override void FeatureUpgrading(SPFeatureReceiverProperties properties, string upgradeActionName, IDictionary<string, string> parameters)
        {
            // Defaults to true, so an upgrade with no "Enabled" parameter still runs its action.
            bool reApply = true;

            SPSite site = (SPSite)properties.Feature.Parent;

            if (parameters.ContainsKey("Enabled"))
            {
                // bool.TryParse ignores case and surrounding whitespace, so "True" or " false "
                // parse. A value such as "yes" fails to parse, sets reApply to false, and the
                // action is skipped.
                if (!bool.TryParse(parameters["Enabled"], out reApply))
                    reApply = false;
            }

            if (reApply)
            {
                // Only runs when reApply is true. When "Enabled" is false, even an unknown action
                // name passes without an exception.
                switch (upgradeActionName)
                {
                    case "VersionTwo":
                        UpgradeToVersionTwo(site);
                        break;
                    // "VersionNext" is accepted as a known action but does no work.
                    case "VersionNext":
                        break;
                    default:
                        // An unrecognised action name stops the upgrade with an ArgumentException
                        // that names the parameter.
                        throw new ArgumentException(string.Format("The {0} upgrade action was not found.", upgradeActionName), "upgradeActionName");
                }
            }
        }

        private void UpgradeToVersionTwo(SPSite site)
        {
            // The URL nests the Rollup web under the Category web, which matches how activation
            // created them. The using block disposes the SPWeb opened here.
            using (var rollupWeb = site.OpenWeb(string.Format("{0}/{1}", Utilities.GetUrlFromWebName(Constants.Webs.Category), Utilities.GetUrlFromWebName(Constants.Webs.Rollup))))
            {
                var rollupPages = Utilities.GetPagesList(rollupWeb);
                var rollupView = rollupPages.DefaultView;
                // Adds the Content Type field to the default view of the Rollup web's pages list,
                // so each page's content type shows in that view.
                Utilities.AddField(rollupView, rollupPages.Fields[FieldId.ContentType]);
            }
        }
    }

}
