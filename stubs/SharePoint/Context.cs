// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint): the request context, the service context and the
// hive paths (a folder given by the SHAREPOINT_HIVE environment variable, by default beside the running program).
using System;
using System.IO;
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        SPContext(Uri url)
        {
            Site = new SPSite(url.ToString());
            Web = Site.OpenWeb();
            ListItem = Web.GetFile(Uri.UnescapeDataString(url.AbsolutePath))?.Item;
        }

        /// <summary>The site, web and page item of the current HTTP request.</summary>
        public static SPContext Current
        {
            get
            {
                var http = HttpContext.Current;
                if (http == null) return null;
                if (!(http.Items[typeof(SPContext)] is SPContext context))
                    http.Items[typeof(SPContext)] = context = new SPContext(http.Request.Url);
                return context;
            }
        }

        public SPSite Site { get; }
        public SPWeb Web { get; }
        public SPListItem ListItem { get; }
    }

    public class SPServiceContext
    {
        SPServiceContext(SPSite site) { Site = site; }

        internal SPSite Site { get; }

        public static SPServiceContext GetContext(SPSite site) { return new SPServiceContext(site); }

        /// <summary>The farm's one proxy of the given type.</summary>
        public Administration.SPServiceApplicationProxy GetDefaultProxy(Type serviceApplicationProxyType)
        {
            return serviceApplicationProxyType == typeof(Office.Server.Search.Administration.SearchServiceApplicationProxy)
                ? Office.Server.Search.Administration.SearchService.Service.Proxy : null;
        }
    }
}

namespace Microsoft.SharePoint.Utilities
{
    public static class SPUtility
    {
        public static string GetVersionedGenericSetupPath(string path, int desiredVersion)
        {
            var hive = Environment.GetEnvironmentVariable("SHAREPOINT_HIVE") ?? AppDomain.CurrentDomain.BaseDirectory;
            return Path.Combine(hive, path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
