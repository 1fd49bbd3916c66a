// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint.Administration): the farm, its web applications and the
// web.config modifications that they apply to the web.config in each web application's folder.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Office.Server.Search.Administration;

namespace Microsoft.SharePoint.Administration
{
    public enum SPObjectStatus { Online, Disabled }

    public class SPFarm
    {
        internal static readonly SPFarm Local = new SPFarm();
        internal readonly List<SPWebApplication> WebApplications = new List<SPWebApplication>();

        public SPServiceCollection Services { get; } = new SPServiceCollection();
    }

    public class SPServiceCollection
    {
        readonly List<object> services = new List<object> { new SPWebService() };

        public T GetValue<T>() where T : class { return services.OfType<T>().FirstOrDefault(); }
    }

    public class SPWebService
    {
        /// <summary>
        /// Applies at once to each web application's local web.config, whereas SharePoint schedules
        /// a timer job that writes the change on every server.
        /// </summary>
        public void ApplyWebConfigModifications()
        {
            foreach (var app in SPFarm.Local.WebApplications) app.ApplyWebConfigModifications();
        }
    }

    public abstract class SPServiceApplication
    {
        public Guid Id { get; } = Guid.NewGuid();
    }

    public abstract class SPServiceApplicationProxy
    {
    }

    public class SPWebConfigModification
    {
        public enum SPWebConfigModificationType { EnsureChildNode, EnsureAttribute, EnsureSection }

        public string Name { get; set; }
        public string Path { get; set; }
        public string Value { get; set; }
        public string Owner { get; set; }
        public uint Sequence { get; set; }
        public SPWebConfigModificationType Type { get; set; }
    }

    public class SPWebApplication
    {
        const string PlainWebConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <sectionGroup name=""SharePoint"">
      <section name=""SafeControls"" type=""System.Configuration.IgnoreSection, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"" />
    </sectionGroup>
  </configSections>
  <SharePoint>
    <SafeControls>
      <SafeControl Assembly=""Microsoft.SharePoint"" Namespace=""Microsoft.SharePoint.WebControls"" TypeName=""*"" Safe=""True"" />
      <SafeControl Assembly=""Microsoft.SharePoint"" Namespace=""Microsoft.SharePoint.WebPartPages"" TypeName=""*"" Safe=""True"" />
    </SafeControls>
  </SharePoint>
  <system.web>
    <compilation debug=""false"" />
  </system.web>
</configuration>
";
        List<SPWebConfigModification> applied = new List<SPWebConfigModification>();

        /// <summary>Creates the web application at url, its files in rootFolder, as the farm administrator does.</summary>
        public SPWebApplication(string url, string rootFolder)
        {
            Url = new Uri(url);
            RootFolder = rootFolder;
            Name = "SharePoint - " + Url.Authority;
            Directory.CreateDirectory(rootFolder);
            File.WriteAllText(WebConfigPath, PlainWebConfig);
            SPFarm.Local.WebApplications.RemoveAll(a => a.Url.Authority.Equals(Url.Authority, StringComparison.OrdinalIgnoreCase));
            SPFarm.Local.WebApplications.Add(this);
            Sites = new SPSiteCollection(this);
            SearchService.Service.AddStartAddress(Url);
        }

        public string Name { get; set; }
        internal Uri Url { get; }
        internal string RootFolder { get; }
        internal string WebConfigPath => Path.Combine(RootFolder, "web.config");
        public SPFarm Farm => SPFarm.Local;
        public SPSiteCollection Sites { get; }
        public System.Collections.Hashtable Properties { get; } = new System.Collections.Hashtable();
        public Collection<SPWebConfigModification> WebConfigModifications { get; } = new Collection<SPWebConfigModification>();

        /// <summary>
        /// Does nothing here; SharePoint saves the web application, its properties and its
        /// modification list to the farm, which this stub keeps only in memory.
        /// </summary>
        public void Update() { }

        internal void ApplyWebConfigModifications()
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(WebConfigPath);
            foreach (var mod in applied.Where(m => !WebConfigModifications.Contains(m)))
            {
                var node = doc.SelectSingleNode(mod.Path + "/" + mod.Name);
                node?.ParentNode.RemoveChild(node);
            }
            // Every modification is appended as a child fragment whatever its Type, so
            // EnsureAttribute is not applied as an attribute the way SharePoint applies it, and
            // Owner is not used.
            foreach (var mod in WebConfigModifications.OrderBy(m => m.Sequence))
            {
                var parent = doc.SelectSingleNode(mod.Path);
                if (parent == null || parent.SelectSingleNode(mod.Name) != null) continue;
                var fragment = doc.CreateDocumentFragment();
                fragment.InnerXml = mod.Value;
                parent.AppendChild(fragment);
            }
            applied = WebConfigModifications.ToList();
            doc.Save(WebConfigPath);
        }

        internal static SPWebApplication Find(Uri url)
        {
            return SPFarm.Local.WebApplications.FirstOrDefault(a => a.Url.Authority.Equals(url.Authority, StringComparison.OrdinalIgnoreCase))
                ?? throw new FileNotFoundException(string.Format("The Web application at {0} could not be found.", url));
        }
    }

    public class SPSiteCollection : IEnumerable<SPSite>
    {
        readonly SPWebApplication app;
        internal readonly List<SPSite> Sites = new List<SPSite>();

        internal SPSiteCollection(SPWebApplication app) { this.app = app; }

        /// <summary>
        /// The locale, description and owner arguments are ignored here, though SharePoint uses
        /// them for the new site.
        /// </summary>
        public SPSite Add(string siteUrl, string title, string description, uint nLCID, string webTemplate, string ownerLogin, string ownerName, string ownerEmail)
        {
            var path = Uri.IsWellFormedUriString(siteUrl, UriKind.Absolute) ? new Uri(siteUrl).AbsolutePath : siteUrl;
            path = "/" + path.Trim('/');
            if (Sites.Any(s => s.ServerRelativeUrl.Equals(path, StringComparison.OrdinalIgnoreCase)))
                throw new SPException(string.Format("Another site already exists at {0}.", path));
            var site = new SPSite(app, path, title, webTemplate);
            Sites.Add(site);
            return site;
        }

        public IEnumerator<SPSite> GetEnumerator() { return Sites.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
