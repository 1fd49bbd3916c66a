/*
 * Maps the publishing system page content type, a Document subtype, adding comment, contact, page
 * layout and physical URL search columns. The contact user column is mapped twice under the same
 * internal name. ContactId carries the writable lookup id, and Contact carries the read-only
 * display value. Setting ContactId leaves Contact unchanged in this object. Every setter records
 * the first old value through Item's hooks before assigning.
 */
namespace PELLATOR.Data {
	using System;
	using Microsoft.SharePoint.Linq;
	
	[Microsoft.SharePoint.Linq.ContentTypeAttribute(Name="System Page", Id="0x010100C568DB52D9D0A14D9B2FDCC96666E9F2")]
	[Microsoft.SharePoint.Linq.DerivedEntityClassAttribute(Type=typeof(Page))]
	public partial class SystemPage : Document {
		
		/// <summary>
		/// These fields are protected, so Page and other subclasses can reach them directly, but
		/// writing a field directly skips the original-value record and the change events.
		/// </summary>
		protected string _comments;
		
		protected string _contactEMailAddress;
		
		protected string _contactName;
		
		protected string _contactPicture;
		
		protected System.Nullable<int> _contactId;
		
		protected string _contact;
		
		protected string _pageLayout;
		
		protected System.Nullable<bool> _hidePhysicalURLsFromSearch;
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="Comments", Storage="_comments", FieldType="Note")]
		public virtual string Comments {
			get {
				return this._comments;
			}
			set {
				if ((value != this._comments)) {
					this.OnPropertyChanging("Comments", _comments);
					this._comments = value;
					this.OnPropertyChanged("Comments");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingContactEmail", Storage="_contactEMailAddress", FieldType="Text")]
		public virtual string ContactEMailAddress {
			get {
				return this._contactEMailAddress;
			}
			set {
				if ((value != this._contactEMailAddress)) {
					this.OnPropertyChanging("ContactEMailAddress", _contactEMailAddress);
					this._contactEMailAddress = value;
					this.OnPropertyChanged("ContactEMailAddress");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingContactName", Storage="_contactName", FieldType="Text")]
		public virtual string ContactName {
			get {
				return this._contactName;
			}
			set {
				if ((value != this._contactName)) {
					this.OnPropertyChanging("ContactName", _contactName);
					this._contactName = value;
					this.OnPropertyChanged("ContactName");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingContactPicture", Storage="_contactPicture", FieldType="Url")]
		public virtual string ContactPicture {
			get {
				return this._contactPicture;
			}
			set {
				if ((value != this._contactPicture)) {
					this.OnPropertyChanging("ContactPicture", _contactPicture);
					this._contactPicture = value;
					this.OnPropertyChanged("ContactPicture");
				}
			}
		}
		
		/// <summary>
		/// Same internal column as Contact. IsLookupId binds this property to the numeric user id,
		/// and since it is not marked ReadOnly, this is the half of the column the mapping can
		/// write.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingContact", Storage="_contactId", FieldType="User", IsLookupId=true)]
		public virtual System.Nullable<int> ContactId {
			get {
				return this._contactId;
			}
			set {
				if ((value != this._contactId)) {
					this.OnPropertyChanging("ContactId", _contactId);
					this._contactId = value;
					this.OnPropertyChanged("ContactId");
				}
			}
		}
		
		/// <summary>
		/// ReadOnly lookup value of the same user column. Its setter exists for loading and raises
		/// events like the others.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingContact", Storage="_contact", ReadOnly=true, FieldType="User", IsLookupValue=true)]
		public virtual string Contact {
			get {
				return this._contact;
			}
			set {
				if ((value != this._contact)) {
					this.OnPropertyChanging("Contact", _contact);
					this._contact = value;
					this.OnPropertyChanged("Contact");
				}
			}
		}
		
		/// <summary>
		/// Read-only in the mapping like Contact, so assigning it changes only this object.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingPageLayout", Storage="_pageLayout", ReadOnly=true, FieldType="Url")]
		public virtual string PageLayout {
			get {
				return this._pageLayout;
			}
			set {
				if ((value != this._pageLayout)) {
					this.OnPropertyChanging("PageLayout", _pageLayout);
					this._pageLayout = value;
					this.OnPropertyChanged("PageLayout");
				}
			}
		}
		
		/// <summary>
		/// Nullable, so null marks a column with no stored value, distinct from false.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="PublishingIsFurlPage", Storage="_hidePhysicalURLsFromSearch", FieldType="Boolean")]
		public virtual System.Nullable<bool> HidePhysicalURLsFromSearch {
			get {
				return this._hidePhysicalURLsFromSearch;
			}
			set {
				if ((value != this._hidePhysicalURLsFromSearch)) {
					this.OnPropertyChanging("HidePhysicalURLsFromSearch", _hidePhysicalURLsFromSearch);
					this._hidePhysicalURLsFromSearch = value;
					this.OnPropertyChanged("HidePhysicalURLsFromSearch");
				}
			}
		}
	}
}
#pragma warning restore 1591
