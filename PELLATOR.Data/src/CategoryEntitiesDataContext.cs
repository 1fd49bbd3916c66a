/*
 * A SharePoint LINQ data context for the web at requestUrl that exposes the "Category Lookup" list
 * as RollupCategory entities.
 */
namespace PELLATOR.Data.Categories {
	using Microsoft.SharePoint.Linq;
	
	
	public partial class CategoryEntitiesDataContext : Microsoft.SharePoint.Linq.DataContext {
		
		public CategoryEntitiesDataContext(string requestUrl) : 
				base(requestUrl) {
		}
		
		/// <summary>
		/// Binds to the web's list named "Category Lookup".
		/// </summary>
		[Microsoft.SharePoint.Linq.ListAttribute(Name="Category Lookup")]
		public Microsoft.SharePoint.Linq.EntityList<RollupCategory> CategoryLookup {
			get {
				// The list is looked up by this title, so it must match the list's name in the
				// web.
				return this.GetList<RollupCategory>("Category Lookup");
			}
		}
	}
}
#pragma warning restore 1591
