/*
 * Base entity for every mapped list item, holding the columns shared by all content types and the
 * state LINQ to SharePoint uses for change tracking. Each public setter ignores a value equal to
 * the current one. Otherwise it calls OnPropertyChanging, which saves the old value under the
 * property name, then stores the new value and calls OnPropertyChanged. Derived entities reuse
 * both hooks, so their properties share this one original-values dictionary.
 */
namespace PELLATOR.Data {
	using System;
	using System.Linq;
	using Microsoft.SharePoint.Linq;
	using System.ComponentModel;
	using System.Collections.Generic;
	
	[Microsoft.SharePoint.Linq.ContentTypeAttribute(Name="Item", Id="0x01")]
	[Microsoft.SharePoint.Linq.DerivedEntityClassAttribute(Type=typeof(RollupCategory))]
	[Microsoft.SharePoint.Linq.DerivedEntityClassAttribute(Type=typeof(Document))]
	public partial class Item : Microsoft.SharePoint.Linq.ITrackEntityState, Microsoft.SharePoint.Linq.ITrackOriginalValues, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging {
		
		private System.Nullable<int> _id;
		
		private System.Nullable<int> _version;
		
		private string _path;
		
		private string _title;
		
		private Microsoft.SharePoint.Linq.EntityState _entityState;
		
		/// <summary>
		/// Created on first use by either the OriginalValues getter or OnPropertyChanging, so both
		/// paths work on the same dictionary.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, object> _originalValues;
		
		/// <summary>
		/// Set without raising any change events, and assigning the state it already has does
		/// nothing.
		/// </summary>
		Microsoft.SharePoint.Linq.EntityState Microsoft.SharePoint.Linq.ITrackEntityState.EntityState {
			get {
				return this._entityState;
			}
			set {
				if ((value != this._entityState)) {
					this._entityState = value;
				}
			}
		}
		
		System.Collections.Generic.IDictionary<string, object> Microsoft.SharePoint.Linq.ITrackOriginalValues.OriginalValues {
			get {
				if ((this._originalValues == null)) {
					this._originalValues = new System.Collections.Generic.Dictionary<string, object>();
				}
				return this._originalValues;
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="ID", Storage="_id", ReadOnly=true, FieldType="Counter")]
		public System.Nullable<int> Id {
			get {
				return this._id;
			}
			set {
				// Lifted nullable comparison: null to 5 or 5 to null counts as a change, while
				// null to null does not.
				if ((value != this._id)) {
					this.OnPropertyChanging("Id", _id);
					this._id = value;
					this.OnPropertyChanged("Id");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="owshiddenversion", Storage="_version", ReadOnly=true, FieldType="Integer")]
		public System.Nullable<int> Version {
			get {
				return this._version;
			}
			set {
				if ((value != this._version)) {
					this.OnPropertyChanging("Version", _version);
					this._version = value;
					this.OnPropertyChanged("Version");
				}
			}
		}
		
		/// <summary>
		/// Folder part of the item's location, read from the lookup value of the folder column.
		/// Page.RelativeURL joins it with Document.Name.
		/// </summary>
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="FileDirRef", Storage="_path", ReadOnly=true, FieldType="Lookup", IsLookupValue=true)]
		public string Path {
			get {
				return this._path;
			}
			set {
				if ((value != this._path)) {
					this.OnPropertyChanging("Path", _path);
					this._path = value;
					this.OnPropertyChanged("Path");
				}
			}
		}
		
		[Microsoft.SharePoint.Linq.ColumnAttribute(Name="Title", Storage="_title", Required=true, FieldType="Text")]
		public string Title {
			get {
				return this._title;
			}
			set {
				if ((value != this._title)) {
					this.OnPropertyChanging("Title", _title);
					this._title = value;
					this.OnPropertyChanged("Title");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		protected virtual void OnPropertyChanged(string propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Records value, the pre-change value, only when the property has no entry yet, so
		/// repeated edits keep the earliest one. For example, setting Title from A to B and then to
		/// C leaves Title mapped to A. The PropertyChanging event fires after that record is made
		/// and before the caller assigns the new field.
		/// </summary>
		protected virtual void OnPropertyChanging(string propertyName, object value) {
			if ((this._originalValues == null)) {
				this._originalValues = new System.Collections.Generic.Dictionary<string, object>();
			}
			if ((this._originalValues.ContainsKey(propertyName) == false)) {
				this._originalValues.Add(propertyName, value);
			}
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
