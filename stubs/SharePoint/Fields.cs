// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint): fields, kept as their schema XML, and field links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Publishing.Fields;
using Microsoft.SharePoint.Taxonomy;

namespace Microsoft.SharePoint
{
    public enum SPFieldType { Invalid, Text, Note, DateTime, Lookup, URL }

    public enum SPRichTextMode { Compatible, FullHtml }

    public static class SPBuiltInFieldId
    {
        public static readonly Guid Title = new Guid("5b0f2f6c-9f0e-4b8e-a1a8-3d0c1e6a2f01");
        public static readonly Guid ContentTypeId = new Guid("5b0f2f6c-9f0e-4b8e-a1a8-3d0c1e6a2f02");
    }

    /// <summary>A field; every property is an attribute of its schema's Field element.</summary>
    public class SPField
    {
        XElement schema;

        public SPField(SPFieldCollection fields, string fieldName, string displayName)
        {
            schema = new XElement("Field", new XAttribute("Type", fieldName), new XAttribute("DisplayName", displayName));
        }

        internal SPField(XElement schema) { this.schema = schema; }

        protected string Get(string name) { return (string)schema.Attribute(name); }
        protected void Set(string name, object value) { schema.SetAttributeValue(name, value); }
        protected bool GetBool(string name) { return "TRUE".Equals(Get(name), StringComparison.OrdinalIgnoreCase); }
        protected void SetBool(string name, bool value) { Set(name, value ? "TRUE" : "FALSE"); }
        protected Guid GetGuid(string name) { return Get(name) == null ? Guid.Empty : new Guid(Get(name)); }

        public Guid Id => GetGuid("ID");
        public string InternalName => Get("Name");
        public string StaticName => Get("StaticName") ?? InternalName;
        public string Title { get => Get("DisplayName"); set => Set("DisplayName", value); }
        public string Group { get => Get("Group"); set => Set("Group", value); }
        public bool Required { get => GetBool("Required"); set => SetBool("Required", value); }
        public bool Hidden { get => GetBool("Hidden"); set => SetBool("Hidden", value); }
        public bool Indexed { get => GetBool("Indexed"); set => SetBool("Indexed", value); }
        public bool ShowInViewForms { get => !"FALSE".Equals(Get("ShowInViewForms"), StringComparison.OrdinalIgnoreCase); set => SetBool("ShowInViewForms", value); }

        public string SchemaXml
        {
            get => schema.ToString(SaveOptions.DisableFormatting);
            set => schema = XElement.Parse(value);
        }

        public void Update() { }

        /// <summary>
        /// Both Update overloads do nothing here: a change is already in the schema, and list
        /// copies made by AddCopy never take it, whereas SharePoint with pushChangesToLists true
        /// updates them.
        /// </summary>
        public void Update(bool pushChangesToLists) { }

        internal static SPField FromSchema(XElement schema)
        {
            switch ((string)schema.Attribute("Type"))
            {
                case "HTML": return new HtmlField(schema);
                case "Image": return new ImageField(schema);
                case "URL": return new LinkField(schema);
                case "Lookup": return new SPFieldLookup(schema);
                case "Note": return new SPFieldMultiLineText(schema);
                case "TaxonomyFieldType":
                case "TaxonomyFieldTypeMulti": return new TaxonomyField(schema);
                // Types without a case here, Text and DateTime among them, come back as a plain
                // SPField, where SharePoint returns its own subclass such as SPFieldText.
                default: return new SPField(schema);
            }
        }
    }

    public class SPFieldLookup : SPField
    {
        public SPFieldLookup(SPFieldCollection fields, string fieldName, string displayName) : base(fields, fieldName, displayName) { }
        internal SPFieldLookup(XElement schema) : base(schema) { }

        public Guid LookupWebId { get => GetGuid("WebId"); set => Set("WebId", value); }
        public string LookupList { get => Get("List"); set => Set("List", value); }
        public string LookupField { get => Get("ShowField"); set => Set("ShowField", value); }
        public virtual bool AllowMultipleValues { get => GetBool("Mult"); set => SetBool("Mult", value); }
        public bool UnlimitedLengthInDocumentLibrary { get => GetBool("UnlimitedLengthInDocumentLibrary"); set => SetBool("UnlimitedLengthInDocumentLibrary", value); }
    }

    public class SPFieldMultiLineText : SPField
    {
        public SPFieldMultiLineText(SPFieldCollection fields, string fieldName, string displayName) : base(fields, fieldName, displayName) { }
        internal SPFieldMultiLineText(XElement schema) : base(schema) { }

        public bool RichText { get => GetBool("RichText"); set => SetBool("RichText", value); }
        public SPRichTextMode RichTextMode { get => (SPRichTextMode)Enum.Parse(typeof(SPRichTextMode), Get("RichTextMode") ?? "Compatible"); set => Set("RichTextMode", value); }
    }

    public class SPFieldCollection : IEnumerable<SPField>
    {
        readonly SPWeb web;
        readonly SPList list;
        readonly List<SPField> fields = new List<SPField>();

        internal SPFieldCollection(SPWeb web, SPList list) { this.web = web; this.list = list; }

        public string AddFieldAsXml(string schemaXml)
        {
            var schema = XElement.Parse(schemaXml);
            var field = SPField.FromSchema(schema);
            if (field.Id == Guid.Empty) schema.SetAttributeValue("ID", Guid.NewGuid());
            // Only spaces are encoded here; SharePoint encodes other characters in a derived
            // internal name as well.
            if (field.InternalName == null) schema.SetAttributeValue("Name", field.Title.Replace(" ", "_x0020_"));
            if (Find(field.Id) != null || fields.Any(f => f.InternalName == field.InternalName))
                throw new SPException(string.Format("A duplicate field name \"{0}\" was found.", field.InternalName));
            if (field is TaxonomyField taxonomyField && taxonomyField.LookupList == null)
            {
                var root = (web ?? list.ParentWeb).Site.RootWeb;
                taxonomyField.LookupList = root.Lists["TaxonomyHiddenList"].ID.ToString();
                taxonomyField.LookupWebId = root.ID;
            }
            fields.Add(field);
            return field.InternalName;
        }

        public SPField this[Guid id] => Find(id) ?? throw new ArgumentException(string.Format("Value does not fall within the expected range: no field {0}.", id));

        public bool Contains(Guid id) { return Find(id) != null; }

        internal SPField Find(Guid id) { return fields.FirstOrDefault(f => f.Id == id); }

        internal SPField FindByName(string name) { return fields.FirstOrDefault(f => f.InternalName.Equals(name, StringComparison.OrdinalIgnoreCase)); }

        internal void AddBuiltIn(Guid id, string name, string type)
        {
            AddFieldAsXml(new XElement("Field", new XAttribute("ID", id), new XAttribute("Name", name), new XAttribute("DisplayName", name), new XAttribute("Type", type)).ToString());
        }

        /// <summary>Adds a list's own copy of a site column, as adding a content type to a list does.</summary>
        internal void AddCopy(SPField siteField)
        {
            if (siteField != null && Find(siteField.Id) == null) fields.Add(SPField.FromSchema(XElement.Parse(siteField.SchemaXml)));
        }

        public IEnumerator<SPField> GetEnumerator() { return fields.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SPFieldLink
    {
        /// <summary>
        /// Only the field's id is kept; SharePoint's link also carries the field's name and
        /// settings such as Required and Hidden.
        /// </summary>
        public SPFieldLink(SPField field) { Id = field.Id; }
        public Guid Id { get; }
    }

    public class SPFieldLinkCollection : IEnumerable<SPFieldLink>
    {
        internal readonly List<SPFieldLink> Links = new List<SPFieldLink>();

        public void Add(SPFieldLink fieldLink) { if (!Links.Any(l => l.Id == fieldLink.Id)) Links.Add(fieldLink); }

        public void Delete(Guid id) { Links.RemoveAll(l => l.Id == id); }

        public IEnumerator<SPFieldLink> GetEnumerator() { return Links.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SPFieldLookupValue
    {
        public SPFieldLookupValue(int lookupId, string lookupValue) { LookupId = lookupId; LookupValue = lookupValue; }
        public int LookupId { get; }
        public string LookupValue { get; }
    }

    public class SPFieldLookupValueCollection : List<SPFieldLookupValue>
    {
    }
}

namespace Microsoft.SharePoint.Publishing.Fields
{
    public class HtmlField : SPFieldMultiLineText
    {
        public HtmlField(SPFieldCollection fields, string fieldName, string displayName) : base(fields, fieldName, displayName) { }
        internal HtmlField(XElement schema) : base(schema) { }
    }

    public class ImageField : SPFieldMultiLineText
    {
        public ImageField(SPFieldCollection fields, string fieldName, string displayName) : base(fields, fieldName, displayName) { }
        internal ImageField(XElement schema) : base(schema) { }
    }

    public class LinkField : SPFieldMultiLineText
    {
        public LinkField(SPFieldCollection fields, string fieldName, string displayName) : base(fields, fieldName, displayName) { }
        internal LinkField(XElement schema) : base(schema) { }
    }
}
