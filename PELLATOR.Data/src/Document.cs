/*
 * Maps the library document content type onto an entity class for LINQ to SharePoint. It adds the
 * file name and the creator and modifier text columns to the fields inherited from Item. Each
 * setter goes through Item's change hooks, so the first old value of a property is recorded before
 * the field changes, and listeners hear of the change afterwards.
 */
namespace PELLATOR.Data {
	using System;
	using Microsoft.SharePoint.Linq;
	
	[Microsoft.SharePoint.Linq.ContentTypeAttribute(Name="Document", Id="0x0101")]
	[Microsoft.SharePoint.Linq.DerivedEntityClassAttribute(Type=typeof(SystemPage))]
	public partial class Document : Item {
		
		protected string _name;
		
		protected string _documentModifiedBy;
		protected string _documentCreatedBy;
		
		/// <summary>
		/// Required column. Page.RelativeURL joins this file name onto Item.Path.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="FileLeafRef", Storage="_name", Required=true, FieldType="File")]
		public virtual string Name {
			get {
				return this._name;
			}
			set {
				if ((value != this._name)) {
					this.OnPropertyChanging("Name", _name);
					this._name = value;
					this.OnPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// Marked ReadOnly in the mapping, so the setter serves loading the value from the list
		/// rather than writing a new one back.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="Modified_x0020_By", Storage="_documentModifiedBy", ReadOnly=true, FieldType="Text")]
		public virtual string DocumentModifiedBy {
			get {
				return this._documentModifiedBy;
			}
			set {
				if ((value != this._documentModifiedBy)) {
					this.OnPropertyChanging("DocumentModifiedBy", _documentModifiedBy);
					this._documentModifiedBy = value;
					this.OnPropertyChanged("DocumentModifiedBy");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="Created_x0020_By", Storage="_documentCreatedBy", ReadOnly=true, FieldType="Text")]
		public virtual string DocumentCreatedBy {
			get {
				return this._documentCreatedBy;
			}
			set {
				if ((value != this._documentCreatedBy)) {
					this.OnPropertyChanging("DocumentCreatedBy", _documentCreatedBy);
					this._documentCreatedBy = value;
					this.OnPropertyChanged("DocumentCreatedBy");
				}
			}
		}
	}
}
#pragma warning restore 1591
