// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint): lists, items, views, folders and files. A file is kept
// in memory and also written to the web application's folder at its server-relative URL, for ASP.NET to serve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SharePoint.WebPartPages;

namespace Microsoft.SharePoint
{
    public enum SPListTemplateType { GenericList = 100, DocumentLibrary = 101 }

    public enum SPModerationStatusType { Approved, Pending, Draft }

    public enum SPFileLevel { Published = 1, Draft = 2, Checkout = 255 }

    public class SPList
    {
        int lastItemId;

        internal SPList(SPWeb web, string title, string url)
        {
            ParentWeb = web;
            Title = title;
            Fields = new SPFieldCollection(null, this);
            ContentTypes = new SPContentTypeCollection(null, this);
            Items = new SPListItemCollection(this);
            RootFolder = new SPFolder(this, url);
        }

        public Guid ID { get; } = Guid.NewGuid();
        public string Title { get; set; }
        public SPWeb ParentWeb { get; }
        public SPFieldCollection Fields { get; }
        public SPContentTypeCollection ContentTypes { get; }
        public SPListItemCollection Items { get; }
        public SPFolder RootFolder { get; }
        public SPView DefaultView { get; } = new SPView();
        public bool ContentTypesEnabled { get; set; }
        public bool EnableFolderCreation { get; set; }
        public bool EnableModeration { get; set; }

        public void Update() { }

        internal int NextItemId() { return ++lastItemId; }

        internal void AddFieldsOf(SPContentType contentType)
        {
            foreach (var link in contentType.FieldLinks) Fields.AddCopy(ParentWeb.FindField(link.Id));
        }
    }

    public class SPListCollection : IEnumerable<SPList>
    {
        readonly SPWeb web;
        readonly List<SPList> lists = new List<SPList>();

        internal SPListCollection(SPWeb web) { this.web = web; }

        public Guid Add(string title, string description, SPListTemplateType templateType)
        {
            var url = templateType == SPListTemplateType.DocumentLibrary ? title.Replace(" ", string.Empty) : "Lists/" + title.Replace(" ", string.Empty);
            var contentTypes = templateType == SPListTemplateType.DocumentLibrary ? SPBuiltInContentTypeId.Document : SPBuiltInContentTypeId.Item;
            return Add(title, Paths.Combine(web.ServerRelativeUrl, url), contentTypes, SPBuiltInContentTypeId.Folder).ID;
        }

        internal SPList Add(string title, string url, params SPContentTypeId[] contentTypeIds)
        {
            if (TryGetList(title) != null) throw new SPException(string.Format("A list named \"{0}\" already exists.", title));
            var list = new SPList(web, title, url);
            foreach (var id in new[] { SPBuiltInFieldId.Title, SPBuiltInFieldId.ContentTypeId, Publishing.FieldId.ContentType })
                list.Fields.AddCopy(web.FindField(id));
            foreach (var id in contentTypeIds) list.ContentTypes.Add(web.AvailableContentTypes.First(c => c.Id == id));
            list.DefaultView.ViewFields.Add(list.Fields[SPBuiltInFieldId.Title]);
            lists.Add(list);
            return list;
        }

        public SPList this[string strListName] => TryGetList(strListName) ?? throw new ArgumentException(string.Format("List '{0}' does not exist at site with URL '{1}'.", strListName, web.Url));

        public SPList TryGetList(string listTitle) { return lists.FirstOrDefault(l => l.Title.Equals(listTitle, StringComparison.OrdinalIgnoreCase)); }

        public IEnumerator<SPList> GetEnumerator() { return lists.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SPListItem
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal SPListItem(SPList list, SPFile file)
        {
            ParentList = list;
            File = file;
            ID = list.NextItemId();
            values["ContentTypeId"] = list.ContentTypes.First().Id;
        }

        public int ID { get; }
        public Guid UniqueId { get; } = Guid.NewGuid();
        public SPList ParentList { get; }
        public SPFile File { get; }
        internal SPContentTypeId ContentTypeId => values["ContentTypeId"] is SPContentTypeId id ? id : new SPContentTypeId(values["ContentTypeId"].ToString());

        public SPModerationInformation ModerationInformation => ParentList.EnableModeration ? moderation : null;
        readonly SPModerationInformation moderation = new SPModerationInformation { Status = SPModerationStatusType.Draft };

        public object this[Guid fieldId]
        {
            get => this[NameOf(fieldId)];
            set => this[NameOf(fieldId)] = value;
        }

        /// <summary>A value by the field's internal name; the file's URL columns come from the file.</summary>
        public object this[string fieldName]
        {
            get
            {
                switch (fieldName)
                {
                    case "ID": return ID;
                    case "FileRef": return File?.ServerRelativeUrl;
                    case "FileLeafRef": return File?.Name;
                    case "FileDirRef": return ParentList.RootFolder.ServerRelativeUrl;
                    default: return values.TryGetValue(fieldName, out var value) ? value : null;
                }
            }
            set => values[fieldName] = value;
        }

        string NameOf(Guid fieldId)
        {
            var field = ParentList.Fields.Find(fieldId) ?? ParentList.ParentWeb.FindField(fieldId)
                ?? throw new ArgumentException(string.Format("Value does not fall within the expected range: no field {0}.", fieldId));
            return field.InternalName;
        }

        public void Update() { }
    }

    public class SPListItemCollection : IEnumerable<SPListItem>
    {
        readonly SPList list;
        internal readonly List<SPListItem> Items = new List<SPListItem>();

        internal SPListItemCollection(SPList list) { this.list = list; }

        public int Count => Items.Count;

        public SPListItem this[int index] => Items[index];

        public SPListItem Add() { return Add(null); }

        internal SPListItem Add(SPFile file)
        {
            var item = new SPListItem(list, file);
            Items.Add(item);
            return item;
        }

        public void DeleteItemById(int id)
        {
            var item = Items.Single(i => i.ID == id);
            Items.Remove(item);
            if (item.File != null) list.RootFolder.Files.Remove(item.File);
        }

        public IEnumerator<SPListItem> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SPModerationInformation
    {
        public SPModerationStatusType Status { get; set; }
    }

    public class SPView
    {
        public SPViewFieldCollection ViewFields { get; } = new SPViewFieldCollection();

        public void Update() { }
    }

    /// <summary>The internal names of a view's fields.</summary>
    public class SPViewFieldCollection : IEnumerable
    {
        readonly List<string> names = new List<string>();

        public void Add(SPField field) { names.Add(field.InternalName); }

        public void Delete(SPField field) { names.Remove(field.InternalName); }

        public IEnumerator GetEnumerator() { return names.GetEnumerator(); }
    }

    public class SPFolder
    {
        IList<SPContentType> uniqueContentTypeOrder;

        internal SPFolder(SPList list, string url)
        {
            ParentList = list;
            ServerRelativeUrl = url;
            Files = new SPFileCollection(this);
        }

        internal SPList ParentList { get; }
        public string ServerRelativeUrl { get; }
        public SPFileCollection Files { get; }

        /// <summary>The content types offered for new items: the unique order when one is set, else the visible ones.</summary>
        public IList<SPContentType> ContentTypeOrder =>
            (uniqueContentTypeOrder ?? ParentList.ContentTypes.Where(c => !c.Id.IsChildOf(SPBuiltInContentTypeId.Folder)))
                .Where(c => !c.Hidden && ParentList.ContentTypes.Contains(c)).ToList();

        public IList<SPContentType> UniqueContentTypeOrder
        {
            get => uniqueContentTypeOrder;
            set => uniqueContentTypeOrder = value?.ToList();
        }

        public void Update() { }
    }

    public class SPFileCollection : IEnumerable<SPFile>
    {
        readonly SPFolder folder;
        readonly List<SPFile> files = new List<SPFile>();

        internal SPFileCollection(SPFolder folder) { this.folder = folder; }

        /// <summary>Adds a file, or with overwrite replaces the content of the file of that name.</summary>
        public SPFile Add(string urlOfFile, Stream file, bool overwrite)
        {
            var content = new MemoryStream();
            file.CopyTo(content);
            var existing = files.FirstOrDefault(f => f.Name.Equals(urlOfFile, StringComparison.OrdinalIgnoreCase));
            if (existing != null && !overwrite) throw new SPException(string.Format("A file with the name {0} already exists.", existing.ServerRelativeUrl));
            var result = existing ?? new SPFile(folder, urlOfFile);
            if (existing == null)
            {
                files.Add(result);
                folder.ParentList.Items.Add(result);
            }
            result.SetContent(content.ToArray());
            return result;
        }

        internal void Remove(SPFile file) { files.Remove(file); }

        public IEnumerator<SPFile> GetEnumerator() { return files.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SPFile
    {
        public enum SPCheckOutType { Online, Offline, None }

        readonly SPFolder folder;

        internal SPFile(SPFolder folder, string name) { this.folder = folder; Name = name; }

        public string Name { get; }
        public string ServerRelativeUrl => Paths.Combine(folder.ServerRelativeUrl, Name);
        public Guid UniqueId => Item.UniqueId;
        public SPListItem Item => folder.ParentList.Items.Items.FirstOrDefault(i => i.File == this);
        public SPWeb Web => folder.ParentList.ParentWeb;
        public SPCheckOutType CheckOutType { get; private set; } = SPCheckOutType.None;
        public SPFileLevel Level { get; private set; } = SPFileLevel.Draft;
        internal byte[] Content { get; private set; }
        internal List<StoredWebPart> WebParts { get; } = new List<StoredWebPart>();

        internal void SetContent(byte[] content)
        {
            Content = content;
            var path = Path.Combine(Web.Site.WebApplication.RootFolder, ServerRelativeUrl.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllBytes(path, content);
        }

        public void CheckOut()
        {
            if (CheckOutType != SPCheckOutType.None) throw new SPException(string.Format("The file {0} is checked out.", ServerRelativeUrl));
            CheckOutType = SPCheckOutType.Online;
            Level = SPFileLevel.Checkout;
        }

        public void CheckIn(string comment)
        {
            if (CheckOutType == SPCheckOutType.None) throw new SPException(string.Format("The file {0} is not checked out.", ServerRelativeUrl));
            CheckOutType = SPCheckOutType.None;
            Level = SPFileLevel.Draft;
        }

        public void Publish(string comment)
        {
            if (CheckOutType != SPCheckOutType.None) throw new SPException(string.Format("The file {0} is checked out.", ServerRelativeUrl));
            Level = SPFileLevel.Published;
            if (Item.ModerationInformation != null) Item.ModerationInformation.Status = SPModerationStatusType.Pending;
        }

        public void Approve(string comment)
        {
            if (Item.ModerationInformation == null) throw new SPException("Content approval is not enabled on this list.");
            Item.ModerationInformation.Status = SPModerationStatusType.Approved;
        }

        public void Update() { }
    }
}
