/*
 * Opens a LINQ to SharePoint context on a site with object tracking switched off and exposes its
 * Pages list as Articles. Both constructors end in the URL constructor, so OnCreated always runs.
 */
namespace PELLATOR.Data {
	using Microsoft.SharePoint.Linq;
	
	
	public partial class RollupEntitiesDataContext : Microsoft.SharePoint.Linq.DataContext {
		
		/// <summary>
		/// Takes the site URL from SPContext, so it needs a current SharePoint request.
		/// </summary>
		public RollupEntitiesDataContext() : 
				this(Microsoft.SharePoint.SPContext.Current.Web.Url) {
		}
		private void OnCreated() {
			this.ObjectTrackingEnabled = false;
		}
		public RollupEntitiesDataContext(string requestUrl) : 
				base(requestUrl) {
            OnCreated();
		}
		
		[Microsoft.SharePoint.Linq.ListAttribute(Name="Pages")]
		public Microsoft.SharePoint.Linq.EntityList<Article> Articles {
			get {
				return this.GetList<Article>("Pages");
			}
		}
	}
}
#pragma warning restore 1591
