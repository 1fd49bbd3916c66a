// Stand-in for SharePoint Server 2013 search (Microsoft.Office.Server.Search): one search service application in the
// farm, in memory: content sources and crawls, the schema of crawled and managed properties, result sources.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using Microsoft.Office.Server.Search.Query.Rules;
using Microsoft.SharePoint.Administration;

namespace Microsoft.Office.Server.Search.Administration
{
    /// <summary>
    /// A single static SearchService builds one application and a proxy that carries its id.
    /// Content, Schema and FederationManager each wrap an application and read or change its lists
    /// directly, so every change shows at once and the Update methods do nothing. Sources join the
    /// application only when committed, and a default source is looked up by the owner's level
    /// alone.
    /// </summary>
    public enum ManagedDataType { Unsupported, Text }

    public enum SearchObjectLevel { SPWeb, SPSite, SPSiteSubscription, Ssa }

    public class SearchService
    {
        SearchService()
        {
            SearchApplications.Add(new SearchServiceApplication());
            Proxy = new SearchServiceApplicationProxy(SearchApplications[0].Id);
        }

        public static SearchService Service { get; } = new SearchService();

        public SearchServiceApplicationCollection SearchApplications { get; } = new SearchServiceApplicationCollection();
        internal SearchServiceApplicationProxy Proxy { get; }
        public string ContactEmail { get; set; }

        /// <summary>
        /// Empty here; in SharePoint, Update saves the service's settings to the configuration
        /// database.
        /// </summary>
        public void Update(bool ensure) { }

        /// <summary>A new web application's address goes into the default content source.</summary>
        internal void AddStartAddress(Uri url) { SearchApplications[0].ContentSources[SearchServiceApplication.LocalSites].StartAddresses.Add(url); }
    }

    public class SearchServiceApplicationCollection : List<SearchServiceApplication>
    {
        public T GetValue<T>(Guid id) where T : SPServiceApplication { return this.FirstOrDefault(a => a.Id == id) as T; }
    }

    public class SearchServiceApplication : SPServiceApplication
    {
        internal const string LocalSites = "Local SharePoint sites";
        internal static readonly Guid SharePointCategory = new Guid("00130329-0000-0130-c000-000000131346");

        internal SearchServiceApplication()
        {
            ContentSources.Add(new SharePointContentSource(LocalSites));
            Providers.Add("Local SharePoint Provider", new SearchProvider());
            Categories.Add(new Category(SharePointCategory));
        }

        public string SearchCenterUrl { get; set; }
        public string DefaultGatheringAccount { get; internal set; }
        public SecureString DefaultGatheringPassword { get; internal set; }
        internal ContentSourceCollection ContentSources { get; } = new ContentSourceCollection();
        internal List<Category> Categories { get; } = new List<Category>();
        internal ManagedPropertyCollection ManagedProperties { get; } = new ManagedPropertyCollection();
        internal List<Query.Source> Sources { get; } = new List<Query.Source>();
        internal Dictionary<string, SearchProvider> Providers { get; } = new Dictionary<string, SearchProvider>();
        internal Dictionary<SearchObjectLevel, Guid> DefaultSources { get; } = new Dictionary<SearchObjectLevel, Guid>();

        /// <summary>Empties the index; the in-memory application indexes nothing, so there is nothing to empty.</summary>
        public void Reset(bool disableAlerts, bool ignoreUnreachableServer) { }

        public void Update(bool ensure) { }
    }

    public class SearchServiceApplicationProxy : SPServiceApplicationProxy
    {
        readonly Guid applicationId;

        internal SearchServiceApplicationProxy(Guid applicationId) { this.applicationId = applicationId; }

        public SearchServiceApplicationInfo GetSearchServiceApplicationInfo() { return new SearchServiceApplicationInfo(applicationId); }
    }

    public class SearchServiceApplicationInfo
    {
        internal SearchServiceApplicationInfo(Guid id) { SearchServiceApplicationId = id; }
        public Guid SearchServiceApplicationId { get; }
    }

    public class SearchProvider
    {
        public Guid Id { get; } = Guid.NewGuid();
    }

    public class SearchObjectOwner
    {
        public SearchObjectOwner(SearchObjectLevel level) { Level = level; }
        public SearchObjectLevel Level { get; }
    }

    public class Content
    {
        readonly SearchServiceApplication application;

        public Content(SearchServiceApplication searchApplication) { application = searchApplication; }

        public ContentSourceCollection ContentSources => application.ContentSources;

        public void SetDefaultGatheringAccount(string account, SecureString password)
        {
            application.DefaultGatheringAccount = account;
            application.DefaultGatheringPassword = password;
        }
    }

    public class ContentSourceCollection : List<ContentSource>
    {
        public bool Exists(string name) { return this.Any(s => s.Name == name); }

        public ContentSource this[string name] => this.First(s => s.Name == name);

        public ContentSource Create(Type contentSourceType, string name)
        {
            // Only SharePoint content sources are accepted here, whereas SharePoint also creates
            // web, file share and other content source types.
            if (contentSourceType != typeof(SharePointContentSource)) throw new ArgumentException("Only SharePoint content sources are served.", nameof(contentSourceType));
            if (Exists(name)) throw new InvalidOperationException(string.Format("A content source named {0} already exists.", name));
            var source = new SharePointContentSource(name);
            Add(source);
            return source;
        }
    }

    public abstract class ContentSource
    {
        internal ContentSource(string name) { Name = name; }

        public string Name { get; }
        public Collection<Uri> StartAddresses { get; } = new Collection<Uri>();
        /// <summary>How many full crawls have been started.</summary>
        public int FullCrawlCount { get; private set; }

        public void Update() { }

        /// <summary>
        /// Only counts here; in SharePoint this starts a full crawl of the start addresses, which
        /// runs in the background.
        /// </summary>
        public void StartFullCrawl() { FullCrawlCount++; }
    }

    public class SharePointContentSource : ContentSource
    {
        internal SharePointContentSource(string name) : base(name) { }
    }

    public class Schema
    {
        readonly SearchServiceApplication application;

        public Schema(SearchServiceApplication application) { this.application = application; }

        public CategoryCollection AllCategories => new CategoryCollection(application.Categories);
        public ManagedPropertyCollection AllManagedProperties => application.ManagedProperties;
    }

    public class CategoryCollection
    {
        readonly List<Category> categories;

        internal CategoryCollection(List<Category> categories) { this.categories = categories; }

        public Category this[Guid propset] => categories.First(c => c.Id == propset);
    }

    public class Category
    {
        readonly List<CrawledProperty> crawledProperties = new List<CrawledProperty>();

        internal Category(Guid id) { Id = id; }

        public Guid Id { get; }

        public CrawledProperty CreateOrGetCrawledProperty(string propertyName, bool isNameEnum, Guid propset)
        {
            var property = crawledProperties.FirstOrDefault(p => p.Name == propertyName && p.Propset == propset);
            if (property == null) crawledProperties.Add(property = new CrawledProperty(propertyName, propset));
            return property;
        }

        public void Update() { }
    }

    public class CrawledProperty
    {
        internal CrawledProperty(string name, Guid propset) { Name = name; Propset = propset; }
        public string Name { get; }
        public Guid Propset { get; }
    }

    public class ManagedPropertyCollection : List<ManagedProperty>
    {
        int lastPid = 400;

        public bool Contains(string name) { return this.Any(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); }

        public ManagedProperty this[string name] => this.First(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The data type argument is ignored here, whereas SharePoint stores it on the new
        /// property; each property gets the next number after lastPid as its PID, so the first is
        /// 401.
        /// </summary>
        public ManagedProperty Create(string name, ManagedDataType type)
        {
            if (Contains(name)) throw new InvalidOperationException(string.Format("The managed property {0} already exists.", name));
            var property = new ManagedProperty(this, name, ++lastPid);
            Add(property);
            return property;
        }
    }

    public class ManagedProperty
    {
        readonly ManagedPropertyCollection collection;
        MappingCollection mappings = new MappingCollection();

        internal ManagedProperty(ManagedPropertyCollection collection, string name, int pid)
        {
            this.collection = collection;
            Name = name;
            PID = pid;
        }

        public string Name { get; }
        public int PID { get; }
        public bool Queryable { get; set; }

        public MappingCollection GetMappings()
        {
            var copy = new MappingCollection();
            foreach (var mapping in mappings) copy.Add(mapping);
            return copy;
        }

        public void SetMappings(MappingCollection mappings) { this.mappings = mappings; }

        public void DeleteAllMappings() { mappings = new MappingCollection(); }

        public void Delete() { collection.Remove(this); }

        public void Update() { }
    }

    public class MappingCollection : Collection<Mapping>
    {
    }

    /// <summary>A crawled property's mapping to a managed property; equal to another with the same three values.</summary>
    public class Mapping
    {
        public int ManagedPid { get; set; }
        public string CrawledPropertyName { get; set; }
        public Guid CrawledPropset { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Mapping other && other.ManagedPid == ManagedPid && other.CrawledPropertyName == CrawledPropertyName && other.CrawledPropset == CrawledPropset;
        }

        public override int GetHashCode() { return ManagedPid ^ (CrawledPropertyName ?? string.Empty).GetHashCode() ^ CrawledPropset.GetHashCode(); }
    }
}

namespace Microsoft.Office.Server.Search.Administration.Query
{
    public class FederationManager
    {
        readonly SearchServiceApplication application;

        public FederationManager(SearchServiceApplication application) { this.application = application; }

        public Source GetSourceByName(string name, SearchObjectOwner owner)
        {
            return application.Sources.FirstOrDefault(s => s.Name == name && s.Owner.Level == owner.Level);
        }

        public Source CreateSource(SearchObjectOwner owner) { return new Source(application, owner); }

        public Dictionary<string, SearchProvider> ListProviders() { return application.Providers; }

        public void UpdateDefaultSource(Guid sourceId, SearchObjectOwner owner) { application.DefaultSources[owner.Level] = sourceId; }

        public Source GetDefaultSource(SearchObjectOwner owner)
        {
            return application.DefaultSources.TryGetValue(owner.Level, out var id) ? application.Sources.FirstOrDefault(s => s.Id == id) : null;
        }
    }

    public class Source
    {
        readonly SearchServiceApplication application;

        internal Source(SearchServiceApplication application, SearchObjectOwner owner) { this.application = application; Owner = owner; }

        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public SearchObjectOwner Owner { get; }
        public Guid ProviderId { get; set; }
        public QueryTransform QueryTransform { get; private set; }
        public bool Active { get; private set; }

        /// <summary>
        /// The override properties are ignored and only the template is kept, whereas SharePoint
        /// keeps both on the new transform.
        /// </summary>
        public void CreateQueryTransform(QueryTransformProperties overrideProperties, string queryTemplate)
        {
            QueryTransform = new QueryTransform { QueryTemplate = queryTemplate };
        }

        public void Activate() { Active = true; }

        public void Commit() { if (!application.Sources.Contains(this)) application.Sources.Add(this); }
    }

    public class QueryTransform
    {
        public string QueryTemplate { get; set; }
    }
}

namespace Microsoft.Office.Server.Search.Query.Rules
{
    public class QueryTransformProperties
    {
    }
}

namespace Microsoft.Office.Server.Search.WebControls
{
    /// <summary>A web's search box settings.</summary>
    public class SharedSearchBoxSettings
    {
        readonly bool inherit;
        readonly string resultsPageAddress;
        readonly bool showNavigation;

        public SharedSearchBoxSettings(bool inherit, string resultsPageAddress, bool showNavigation)
        {
            this.inherit = inherit;
            this.resultsPageAddress = resultsPageAddress;
            this.showNavigation = showNavigation;
        }

        public string Serialize()
        {
            return string.Format("{{\"Inherit\":{0},\"ResultsPageAddress\":\"{1}\",\"ShowNavigation\":{2}}}",
                inherit.ToString().ToLowerInvariant(), resultsPageAddress, showNavigation.ToString().ToLowerInvariant());
        }
    }
}
