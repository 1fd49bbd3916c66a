/*
 * Creates a publishing page in the web at Url from a named page layout and tags it with an
 * existing category. The root web must be a publishing web, the layout is looked up among its
 * available layouts, and the category is looked up in the root web's CategoryLookup list. When a
 * check fails, the method writes an error line and returns a result with Error set instead of
 * throwing. On success the page is checked out, its category lookup field is set, and its file is
 * passed on for check-in, publishing and approval.
 */
using System.Management.Automation;


namespace PELLATOR.DataCreator
{
    using System;
    using System.Linq;
    using System.Web;
    using PELLATOR.Common;
    using PELLATOR.Data.Categories;
    using Microsoft.SharePoint;
    using Microsoft.SharePoint.PowerShell;
    using Microsoft.SharePoint.Publishing;

    /// <summary>
    /// Creates a page in a publishing site
    /// </summary>
    [SPCmdlet(RequireLocalFarmExist = true, RequireUserFarmAdmin = true)]
    [Cmdlet(VerbsCommon.New, "Page")]
    public class NewPage : SPNewCmdletBase<NewPageResult>
    {
        /// <summary>
        /// Gets and sets the url
        /// </summary>
        [Parameter(Position = 0, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Url { get; set; }

        /// <summary>
        /// Gets and sets the title.
        /// </summary>
        [Parameter(Position = 1, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Title { get; set; }

        /// <summary>
        /// Gets and sets the page layout
        /// </summary>
        [Parameter(Position = 2, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string PageLayout { get; set; }

        /// <summary>
        /// Gets and sets the Category.
        /// </summary>
        [Parameter(Position = 3, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Category { get; set; }

        #region Overrides

        /// <summary>
        /// Creates the result object.
        /// </summary>
        /// <returns>The result.</returns>
        protected override NewPageResult CreateDataObject()
        {
            this.Host.UI.WriteLine(ConsoleColor.Magenta, ConsoleColor.Black, string.Format("Creating {0} based off of {1} in {2}...", this.Title, this.PageLayout, this.Url));

            using (var site = new SPSite(this.Url))
            {
                using (var web = site.RootWeb)
                {
                    // Failures come back as a returned result rather than an exception, so the
                    // caller still receives an object and can read Error.
                    if (!PublishingWeb.IsPublishingWeb(web))
                    {
                        var msg = web.Name + " is not a publishing site.";
                        this.Host.UI.WriteErrorLine(msg);
                        return new NewPageResult { Error = msg, Title = this.Title, Category = this.Category };
                    }

                    // Lets callers omit the extension: "ArticleLeft" becomes "ArticleLeft.aspx",
                    // while "Article.ASPX" is kept as is; the property itself changes, so the
                    // returned PageLayout carries the suffix.
                    if (!this.PageLayout.EndsWith(".aspx", StringComparison.InvariantCultureIgnoreCase))
                        this.PageLayout += ".aspx";

                    PublishingWeb pubWeb = PublishingWeb.GetPublishingWeb(web);
                    // This match is case-sensitive, unlike the suffix test above, and
                    // SingleOrDefault throws if two layouts share the name.
                    var layout = pubWeb.GetAvailablePageLayouts().SingleOrDefault(pl => pl.Name.Equals(this.PageLayout));
                    if (layout == null)
                    {
                        var msg = string.Format("The page layout {0} was not found.", this.PageLayout);
                        this.Host.UI.WriteErrorLine(msg);
                        return new NewPageResult { Error = msg, Title = this.Title, Category = this.Category };
                    }

                    // OpenWeb with no arguments opens the web the Url points to, which may be a
                    // subsite, while the layout and the category are read from the root web.
                    using (var newWeb = site.OpenWeb())
                    {
                        using var dc = new CategoryEntitiesDataContext(site.RootWeb.Url);
                        // Category names match without regard to case; duplicate titles make
                        // SingleOrDefault throw.
                        var category = dc.CategoryLookup.SingleOrDefault(x => x.Title.Equals(this.Category, StringComparison.InvariantCultureIgnoreCase));
                        if (category == null)
                        {
                            var msg = string.Format("The {0} category was not found.", this.Category);
                            this.Host.UI.WriteErrorLine(msg);
                            return new NewPageResult { Error = msg, Title=this.Title, Category= this.Category};
                        }
                        
                        // The file name is the URL-encoded title, so "My Page" gives
                        // "My+Page.aspx".
                        var page = Utilities.CreatePage(newWeb, layout.ListItem, HttpUtility.UrlEncode(this.Title) + ".aspx", this.Title, false);

                        // make an update!
                        page.CheckOut();
                        // The lookup value pairs the category item's id with its title and is
                        // wrapped in a collection holding just that one entry.
                        var categoryValue = new SPFieldLookupValueCollection { new SPFieldLookupValue(category.Id.Value, category.Title) };
                        page.ListItem[Constants.SiteColumns.CategoryLookup.Id] = categoryValue;
                        page.ListItem.Update();
                        Utilities.CheckInPublishApprove(page.ListItem.File);

                        this.Host.UI.WriteLine(ConsoleColor.Green, ConsoleColor.Black, string.Format("Successfully created {0} at {1} on {2}.", this.Title, this.Url, DateTime.Now.ToLongTimeString()));
                        // Title here is the page file name, such as "My+Page.aspx", not the title
                        // entered, and Id is the list item's UniqueId.
                        return new NewPageResult { Title = page.Name, Category = this.Category, Id = page.ListItem.UniqueId, PageLayout = this.PageLayout };
                    }
                }
            }
        }
        #endregion
    }
}
