/*
 * Maps list items of the "Rollup Article" content type onto a typed entity for LINQ to SharePoint,
 * building on the inherited Page members. Four columns are mapped here: an external link, a rollup
 * date, and the category lookup's ID and title. Inherited properties for columns this content type
 * lacks are overridden to throw. Every mapped setter follows one pattern: compare with the stored
 * value, call OnPropertyChanging with the old value, store, then call OnPropertyChanged. Date is
 * an unmapped, read-only view that formats RollupDate for display.
 */
namespace PELLATOR.Data {
	using System;
	using System.Linq;
	using Microsoft.SharePoint.Linq;
	
	[Microsoft.SharePoint.Linq.ContentTypeAttribute(Name="Rollup Article", Id="0x010100C568DB52D9D0A14D9B2FDCC96666E9F2007948130EC3DB064584E219954237AF3900B7851C16669A4296880F04D10E833F11")]
	[Microsoft.SharePoint.Linq.DerivedEntityClassAttribute(Type=typeof(Article))]
	public partial class RollupArticle : Page {
		
		/// <summary>
		/// Url column stored as a plain string.
		/// </summary>
		private string _externalLink;
		
		/// <summary>
		/// Backing field for RollupDate; null stands for an empty date column. Date reads it only
		/// through the RollupDate property.
		/// </summary>
		private System.Nullable<System.DateTime> _rollupDate;
		
		/// <summary>
		/// The category lookup column yields two properties: the writable item ID and the read-only
		/// display title.
		/// </summary>
		private System.Nullable<int> _categoryLookupId;
		/// <summary>
		/// Both fields bind to the same CategoryLookup column, and the IsLookupId and IsLookupValue
		/// flags on the two properties decide which half of the lookup lands in which field.
		/// </summary>
		private string _categoryLookupTitle;
		
		/// <summary>
		/// Storage names the backing field as a string, so renaming _externalLink without updating
		/// it here breaks the mapping even though the code still compiles.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="ExternalLink", Storage="_externalLink", FieldType="Url")]
		public string ExternalLink {
			get {
				return this._externalLink;
			}
			set {
				// String != compares by value, so assigning text equal to the current text raises
				// no change calls. Null to null is also a no-op, while null to "" counts as a
				// change.
				if ((value != this._externalLink)) {
					// The old value has to be passed before the field is overwritten. Swapping
					// this call with the assignment would report the new value as the old one.
					this.OnPropertyChanging("ExternalLink", _externalLink);
					this._externalLink = value;
					this.OnPropertyChanged("ExternalLink");
				}
			}
		}
		
		/// <summary>
		/// Nullable; a missing date shows as "N/A" in Date.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="RollupDate", Storage="_rollupDate", FieldType="DateTime")]
		public System.Nullable<System.DateTime> RollupDate {
			get {
				return this._rollupDate;
			}
			set {
				// Nullable comparison treats two nulls as equal, so clearing an empty date does
				// nothing. Two dates on the same day but with different times do differ, so they
				// raise change calls even though Date would print the same text for both.
				if ((value != this._rollupDate)) {
					this.OnPropertyChanging("RollupDate", _rollupDate);
					this._rollupDate = value;
					this.OnPropertyChanged("RollupDate");
				}
			}
		}
		
		/// <summary>
		/// Each member marked removed below throws on both get and set, so any read of a column
		/// that article pages lack fails at once instead of returning null. This includes indirect
		/// reads such as Page.RelativeURL.
		/// </summary>
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string Name
		{
			get {
				throw new System.InvalidOperationException("Field FileLeafRef was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field FileLeafRef was removed from content type Rollup Article.");
			}
		}
		
		/// <summary>
		/// RemovedColumnAttribute keeps the column out of the mapping, and EditorBrowsable Never
		/// only hides the member from IntelliSense. Callers can still compile against it and will
		/// hit the throw at run time.
		/// </summary>
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string DocumentModifiedBy
		{
			get {
				throw new System.InvalidOperationException("Field Modified_x0020_By was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field Modified_x0020_By was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string DocumentCreatedBy
		{
			get {
				throw new System.InvalidOperationException("Field Created_x0020_By was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field Created_x0020_By was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string Comments
		{
			get {
				throw new System.InvalidOperationException("Field Comments was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field Comments was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ContactEMailAddress
		{
			get {
				throw new System.InvalidOperationException("Field PublishingContactEmail was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingContactEmail was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ContactName
		{
			get {
				throw new System.InvalidOperationException("Field PublishingContactName was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingContactName was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ContactPicture
		{
			get {
				throw new System.InvalidOperationException("Field PublishingContactPicture was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingContactPicture was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string PageLayout
		{
			get {
				throw new System.InvalidOperationException("Field PublishingPageLayout was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingPageLayout was removed from content type Rollup Article.");
			}
		}
		
		/// <summary>
		/// Because the getter throws, even a HasValue or null check on this nullable property
		/// fails; code that handles Page instances in general must not touch it when the instance
		/// is a RollupArticle.
		/// </summary>
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Nullable<bool> HidePhysicalURLsFromSearch
		{
			get {
				throw new System.InvalidOperationException("Field PublishingIsFurlPage was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingIsFurlPage was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string BrowserTitle
		{
			get {
				throw new System.InvalidOperationException("Field SeoBrowserTitle was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field SeoBrowserTitle was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string MetaDescription
		{
			get {
				throw new System.InvalidOperationException("Field SeoMetaDescription was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field SeoMetaDescription was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string MetaKeywords
		{
			get {
				throw new System.InvalidOperationException("Field SeoKeywords was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field SeoKeywords was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Nullable<bool> HideFromInternetSearchEngines
		{
			// The message names the underlying internal field, not the property, which helps when
			// matching a stack trace against the list's column definitions.
			get {
				throw new System.InvalidOperationException("Field RobotsNoIndex was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field RobotsNoIndex was removed from content type Rollup Article.");
			}
		}
		
		/// <summary>
		/// ID of the referenced category item; set this to change the category.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="CategoryLookup", Storage="_categoryLookupId", FieldType="Lookup", IsLookupId=true)]
		public System.Nullable<int> CategoryLookupId {
			get {
				return this._categoryLookupId;
			}
			set {
				// Only the ID field changes here; CategoryLookupTitle keeps its old text in memory
				// until the entity is loaded again. Code that shows the title right after changing
				// the ID will therefore show the previous category.
				if ((value != this._categoryLookupId)) {
					this.OnPropertyChanging("CategoryLookupId", _categoryLookupId);
					this._categoryLookupId = value;
					this.OnPropertyChanged("CategoryLookupId");
				}
			}
		}
		
		/// <summary>
		/// Title of the referenced category. It is read-only and follows CategoryLookupId.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="CategoryLookup", Storage="_categoryLookupTitle", ReadOnly=true, FieldType="Lookup", IsLookupValue=true)]
		public string CategoryLookupTitle {
			get {
				return this._categoryLookupTitle;
			}
			set {
				// The column mapping is marked read-only, but this setter still stores the value
				// and calls the change methods. A value set here changes only the in-memory field.
				if ((value != this._categoryLookupTitle)) {
					this.OnPropertyChanging("CategoryLookupTitle", _categoryLookupTitle);
					this._categoryLookupTitle = value;
					this.OnPropertyChanged("CategoryLookupTitle");
				}
			}
		}
		
		/// <summary>
		/// Both PublishingContact mappings are removed together, so the ID and the display value
		/// throw alike.
		/// </summary>
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Nullable<int> ContactId {
			// Nullable<int> override of the lookup's ID half; like the string half below, it
			// throws rather than return null for an item without a contact.
			get {
				throw new System.InvalidOperationException("Field PublishingContact was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingContact was removed from content type Rollup Article.");
			}
		}
		
		[Microsoft.SharePoint.Linq.RemovedColumnAttribute()]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string Contact
		{
			get {
				throw new System.InvalidOperationException("Field PublishingContact was removed from content type Rollup Article.");
			}
			set {
				throw new System.InvalidOperationException("Field PublishingContact was removed from content type Rollup Article.");
			}
		}
		
		/// <summary>
		/// Formats RollupDate with the current thread culture's short date pattern, so the same
		/// value prints differently under other cultures. Null gives "N/A". The time part is
		/// dropped.
		/// </summary>
		public string Date
		{
			// The property has no setter and no ColumnAttribute, so it is recomputed from
			// RollupDate on every read and never stored.
			get
			{
				// Example: for a value whose time is 14:30, en-US prints the month/day/year short
				// form and de-DE prints the day.month.year form, and neither shows the time. The
				// "N/A" text is a fixed literal and is not localized with the date.
				if (RollupDate != null) return RollupDate.Value.ToShortDateString();
				else return "N/A";
			}
		}
	}
}
#pragma warning restore 1591
