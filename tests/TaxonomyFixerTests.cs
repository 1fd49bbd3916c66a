/*
 * Tests the taxonomy fixer. The first test breaks a structured site's taxonomy column by giving it
 * random term set and note field ids. It then checks that activating `TaxonomyFixerEventReceiver`
 * rebinds the column to the known term set, term store, note field and hidden list while keeping
 * the column on Rollup Article. The second test checks that `FixTaxonomySiteColumn` reports
 * success as a boolean.
 */
using System;
using System.Linq;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Taxonomy;
using PELLATOR.Common;
using PELLATOR.Web.Features.TaxonomyFixer;
using Xunit;

namespace PELLATOR.Tests
{
    public class TaxonomyFixerTests
    {
        [Fact]
        public void ActivationRebindsTheTaxonomyColumn()
        {
            var site = Farm.StructuredSite("fixer");
            var web = site.RootWeb;
            var field = (TaxonomyField)web.Fields[Constants.SiteColumns.TaxField.Id];
            // Random ids leave the column bound to nothing real, so every value asserted after
            // activation must have been rewritten by the fixer.
            field.TermSetId = Guid.NewGuid();
            field.TextField = Guid.NewGuid();

            Farm.Activate(new TaxonomyFixerEventReceiver(), site.Features.Add(Constants.Features.TaxonomyFixer));

            field = (TaxonomyField)web.Fields[Constants.SiteColumns.TaxField.Id];
            Assert.Equal(Constants.Taxonomy.TermSetId, field.TermSetId);
            Assert.Equal(new TaxonomySession(site).DefaultKeywordsTermStore.Id, field.SspId);
            Assert.Equal(Constants.SiteColumns.TaxField.NoteId, field.TextField);
            Assert.Equal(web.Lists["TaxonomyHiddenList"].ID.ToString(), field.LookupList);
            Assert.Contains(web.ContentTypes.Single(c => c.Name == "Rollup Article").FieldLinks, l => l.Id == Constants.SiteColumns.TaxField.Id);
        }

        [Fact]
        public void FixTaxonomySiteColumnReportsAMissingField()
        {
            var site = Farm.StructuredSite("fixer-missing");
            var session = new TaxonomySession(site);
            // A field id the web does not have gives `false` rather than an exception, while the
            // real taxonomy column gives `true`.
            Assert.False(session.FixTaxonomySiteColumn(site.RootWeb, Guid.NewGuid(), Constants.SiteColumns.TaxField.NoteId, Constants.Taxonomy.TermSetId, Constants.Taxonomy.GroupId));
            Assert.True(session.FixTaxonomySiteColumn(site.RootWeb, Constants.SiteColumns.TaxField.Id, Constants.SiteColumns.TaxField.NoteId, Constants.Taxonomy.TermSetId, Constants.Taxonomy.GroupId));
        }
    }
}
