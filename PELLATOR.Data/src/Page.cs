/*
 * Extends the system page entity with the search engine metadata columns of a publishing page and
 * a computed relative address. The four column properties follow the inherited setter pattern:
 * they record the old value and raise change events only when the new value differs. RelativeURL
 * is mapped to no column and is rebuilt from Path and Name on every read.
 */
namespace PELLATOR.Data {
	using System;
	using Microsoft.SharePoint.Linq;
	
	[Microsoft.SharePoint.Linq.ContentTypeAttribute(Name="Page", Id="0x010100C568DB52D9D0A14D9B2FDCC96666E9F2007948130EC3DB064584E219954237AF39")]
	[Microsoft.SharePoint.Linq.DerivedEntityClassAttribute(Type=typeof(RollupArticle))]
	public partial class Page : SystemPage {
		
		protected string _browserTitle;
		
		protected string _metaDescription;
		
		protected string _metaKeywords;
		
		/// <summary>
		/// Nullable, so an unset column stays distinct from an explicit false.
		/// </summary>
		protected System.Nullable<bool> _hideFromInternetSearchEngines;
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="SeoBrowserTitle", Storage="_browserTitle", FieldType="Text")]
		public virtual string BrowserTitle {
			get {
				return this._browserTitle;
			}
			set {
				if ((value != this._browserTitle)) {
					this.OnPropertyChanging("BrowserTitle", _browserTitle);
					this._browserTitle = value;
					this.OnPropertyChanged("BrowserTitle");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="SeoMetaDescription", Storage="_metaDescription", FieldType="Text")]
		public virtual string MetaDescription {
			get {
				return this._metaDescription;
			}
			set {
				if ((value != this._metaDescription)) {
					this.OnPropertyChanging("MetaDescription", _metaDescription);
					this._metaDescription = value;
					this.OnPropertyChanged("MetaDescription");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="SeoKeywords", Storage="_metaKeywords", FieldType="Text")]
		public virtual string MetaKeywords {
			get {
				return this._metaKeywords;
			}
			set {
				if ((value != this._metaKeywords)) {
					this.OnPropertyChanging("MetaKeywords", _metaKeywords);
					this._metaKeywords = value;
					this.OnPropertyChanged("MetaKeywords");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="RobotsNoIndex", Storage="_hideFromInternetSearchEngines", FieldType="Boolean")]
		public virtual System.Nullable<bool> HideFromInternetSearchEngines {
			get {
				return this._hideFromInternetSearchEngines;
			}
			set {
				if ((value != this._hideFromInternetSearchEngines)) {
					this.OnPropertyChanging("HideFromInternetSearchEngines", _hideFromInternetSearchEngines);
					this._hideFromInternetSearchEngines = value;
					this.OnPropertyChanged("HideFromInternetSearchEngines");
				}
			}
		}
		
		/// <summary>
		/// Joins folder and file name with a slash: Path sites/news/Pages and Name Home.aspx give
		/// sites/news/Pages/Home.aspx. string.Format writes a null argument as empty, so a null
		/// Path yields /Home.aspx instead of throwing.
		/// </summary>
		public string RelativeURL  {
			get  {
				return string.Format("{0}/{1}",Path,Name);
			}
		}
	}
}
#pragma warning restore 1591
