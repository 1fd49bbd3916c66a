/*
 * Adds one item to the CategoryLookup list of the site at Url through a LINQ to SharePoint data
 * context, writing progress to the host console, and returns a result that carries only the
 * category title.
 */
using System.Management.Automation;

namespace PELLATOR.DataCreator
{
    using System;
    using PELLATOR.Data;
    using PELLATOR.Data.Categories;
    using PELLATOR.DataCreator;
    using Microsoft.SharePoint.PowerShell;
    using Microsoft.SharePoint.Utilities;

    /// <summary>
    /// Creates a Category in a RollupCategories list
    /// </summary>
    [SPCmdlet(RequireLocalFarmExist = true, RequireUserFarmAdmin = true)]
    [Cmdlet(VerbsCommon.New, "Category")]
    public class NewCategory : SPNewCmdletBase<BaseResult>
    {
        /// <summary>
        /// Gets and sets the url
        /// </summary>
        [Parameter(Position = 0, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Url { get; set; }

        /// <summary>
        /// Gets and sets the category.
        /// </summary>
        [Parameter(Position = 1, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public string Category { get; set; }

        #region Overrides

        /// <summary>
        /// Creates the result object.
        /// </summary>
        /// <returns>The result.</returns>
        protected override BaseResult CreateDataObject()
        {
            this.Host.UI.WriteLine(ConsoleColor.Magenta, ConsoleColor.Black, string.Format("Creating the {0} category...", this.Category));
            using CategoryEntitiesDataContext dc = new CategoryEntitiesDataContext(this.Url);
            // Tracking must be on for SubmitChanges to persist the queued insert; a context with
            // tracking turned off cannot submit changes.
            dc.ObjectTrackingEnabled = true;
            // InsertAllOnSubmit only queues the new item; nothing reaches the list until
            // SubmitChanges runs.
            dc.CategoryLookup.InsertAllOnSubmit(new[]
                {
                    new RollupCategory()
                        {
                            Title = this.Category
                        }
                });
            dc.SubmitChanges();
            
            this.Host.UI.WriteLine(ConsoleColor.Green, ConsoleColor.Black, string.Format("Successfully created the {0} category at {1}", this.Category, DateTime.Now.ToLongTimeString()));
            // Id and Error are left unset, so Id stays Guid.Empty; the using declaration disposes
            // the context only after this object is built.
            return new BaseResult { Title = this.Category };
        }
        #endregion
    }
}
