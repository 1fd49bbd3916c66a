using PELLATOR.Common;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.Taxonomy;
using System;
using System.Runtime.InteropServices;

namespace PELLATOR.Web.Features.TaxonomyFixer
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("7858bb90-6566-4fbe-ab14-dcfae0f28fcd")]
    public class TaxonomyFixerEventReceiver : SPFeatureReceiver
    {
        /// <summary>
        /// Rebuilds the taxonomy column on the rollup article content type: remove, fix, then add
        /// back.
        /// </summary>
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            var site = (SPSite)properties.Feature.Parent;
            var web = site.RootWeb;
            var session = new TaxonomySession(site);

            // Opens a separate web object for the content type work; it is disposed with the using
            // block.
            using (var rootWeb = site.OpenWeb(web.ID))
            {
                var contentType = Common.Utilities.TryGetStandardContentType(rootWeb, Common.Utilities.GetContentTypeId(ContentTypeId.Page, Common.Constants.ContentTypes.RollupArticle.Id));

                // The column and its note field must be taken off the content type before the site
                // column is rebound.
                Common.Utilities.RemoveTaxonomySiteColumn(contentType, Common.Constants.SiteColumns.TaxField.Id, Common.Constants.SiteColumns.TaxField.NoteId);
                // Rebinds the site column to the configured term set and group.
                Common.Utilities.FixTaxonomySiteColumn(session, web, Common.Constants.SiteColumns.TaxField.Id, Common.Constants.SiteColumns.TaxField.NoteId, Constants.Taxonomy.TermSetId, Constants.Taxonomy.GroupId);
                // Reads the field again after the fix so the content type gets the updated column.
                Common.Utilities.AddColumns(contentType, Common.Utilities.TryGetField(rootWeb, Common.Constants.SiteColumns.TaxField.Id));
            }
        }

        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }
    }
}
