/*
 * Extends the partial Article entity with a read-only Url that SharePoint LINQ fills from the
 * FileRef column's lookup value.
 */
namespace PELLATOR.Data {
	using System;
	using Microsoft.SharePoint.Linq;
	
	public partial class Article : RollupArticle {
		
		private string _url;
		
		/// <summary>
		/// Server-relative URL of the article's page.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="FileRef", Storage="_url", ReadOnly=true, FieldType="Lookup", IsLookupValue=true)]
		public string Url {
			get {
				return this._url;
			}
			set {
				// Setting an equal value raises no change notifications.
				if ((value != this._url)) {
					this.OnPropertyChanging("Url", _url);
					this._url = value;
					this.OnPropertyChanged("Url");
				}
			}
		}
	}
}
#pragma warning restore 1591
