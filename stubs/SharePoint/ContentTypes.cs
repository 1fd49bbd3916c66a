// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint): content type ids and content types of webs and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>A content type id: "0x", then two hex digits per generation, or "00" and a guid's 32 digits.</summary>
    public struct SPContentTypeId
    {
        readonly string id;

        public SPContentTypeId(string id) { this.id = "0x" + id.Substring(2).ToUpperInvariant(); }

        public SPContentTypeId Parent
        {
            get
            {
                if (id.Length <= 4) return new SPContentTypeId("0x");
                var guidChild = id.Length >= 38 && id.Substring(id.Length - 34, 2) == "00";
                return new SPContentTypeId(id.Substring(0, id.Length - (guidChild ? 34 : 2)));
            }
        }

        public bool IsChildOf(SPContentTypeId id) { return this.id.StartsWith(id.id, StringComparison.OrdinalIgnoreCase); }

        public override bool Equals(object obj) { return obj is SPContentTypeId other && string.Equals(id, other.id, StringComparison.OrdinalIgnoreCase); }
        public override int GetHashCode() { return id.GetHashCode(); }
        public override string ToString() { return id; }
        public static bool operator ==(SPContentTypeId a, SPContentTypeId b) { return a.Equals(b); }
        public static bool operator !=(SPContentTypeId a, SPContentTypeId b) { return !a.Equals(b); }
    }

    public static class SPBuiltInContentTypeId
    {
        public static readonly SPContentTypeId Item = new SPContentTypeId("0x01");
        public static readonly SPContentTypeId Document = new SPContentTypeId("0x0101");
        public static readonly SPContentTypeId Folder = new SPContentTypeId("0x0120");
    }

    public class SPContentType
    {
        internal readonly List<SPContentType> ListCopies = new List<SPContentType>();

        public SPContentType(SPContentTypeId contentTypeId, SPContentTypeCollection contentTypes, string name) { Id = contentTypeId; Name = name; }

        public SPContentType(SPContentType parentContentType, SPContentTypeCollection contentTypes, string name)
            : this(new SPContentTypeId(parentContentType.Id + "00" + Guid.NewGuid().ToString("N")), contentTypes, name) { }

        public SPContentTypeId Id { get; }
        public string Name { get; set; }
        public string Group { get; set; }
        public bool Hidden { get; set; }
        public bool Sealed { get; set; }
        public SPFieldLinkCollection FieldLinks { get; } = new SPFieldLinkCollection();
        public SPWeb ParentWeb { get; internal set; }
        internal SPList ParentList { get; set; }

        /// <summary>Saves the content type; with updateChildren its list copies take its field links.</summary>
        public void Update(bool updateChildren)
        {
            if (!updateChildren) return;
            // Only list copies made by SPContentTypeCollection.Add are updated here, whereas
            // SharePoint also pushes the change to child site content types.
            foreach (var copy in ListCopies)
            {
                copy.FieldLinks.Links.Clear();
                copy.FieldLinks.Links.AddRange(FieldLinks);
                copy.ParentList.AddFieldsOf(copy);
            }
        }
    }

    public class SPContentTypeCollection : IEnumerable<SPContentType>
    {
        readonly SPWeb web;
        readonly SPList list;
        readonly List<SPContentType> contentTypes = new List<SPContentType>();

        internal SPContentTypeCollection(SPWeb web, SPList list) { this.web = web; this.list = list; }

        /// <summary>
        /// On a web, adds a site content type that starts with its nearest parent's field links; on a list, adds the
        /// list's own copy, a child of the content type, and the fields it links to.
        /// </summary>
        public SPContentType Add(SPContentType contentType)
        {
            if (list == null)
            {
                if (web.AvailableContentTypes.Any(c => c.Id == contentType.Id))
                    throw new SPException(string.Format("A duplicate content type \"{0}\" was found.", contentType.Name));
                for (var parentId = contentType.Id.Parent; parentId.ToString() != "0x"; parentId = parentId.Parent)
                {
                    var parent = web.AvailableContentTypes.FirstOrDefault(c => c.Id == parentId);
                    if (parent == null) continue;
                    foreach (var link in parent.FieldLinks) contentType.FieldLinks.Add(link);
                    break;
                }
                contentType.ParentWeb = web;
                contentTypes.Add(contentType);
                return contentType;
            }
            var copy = new SPContentType(contentType, this, contentType.Name) { Group = contentType.Group, ParentWeb = list.ParentWeb, ParentList = list };
            copy.FieldLinks.Links.AddRange(contentType.FieldLinks);
            contentType.ListCopies.Add(copy);
            contentTypes.Add(copy);
            list.AddFieldsOf(copy);
            return copy;
        }

        public void Delete(SPContentTypeId id)
        {
            // On a web no use is checked here, whereas SharePoint refuses to delete a site content
            // type that still has children or list copies.
            if (list != null && list.Items.Any(i => i.ContentTypeId.IsChildOf(id)))
                throw new SPException("The content type is in use.");
            contentTypes.RemoveAll(c => c.Id == id);
        }

        public IEnumerator<SPContentType> GetEnumerator() { return contentTypes.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
