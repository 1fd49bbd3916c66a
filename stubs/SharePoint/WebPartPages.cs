// Stand-in for SharePoint Server 2013 web part pages (Microsoft.SharePoint.WebPartPages): each page file keeps its web
// parts with their zone and order; a zone renders the parts stored for the current page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace Microsoft.SharePoint.WebPartPages
{
    public class WebPart : System.Web.UI.WebControls.WebParts.WebPart
    {
        public string ZoneID { get; set; }
    }

    class StoredWebPart
    {
        internal System.Web.UI.WebControls.WebParts.WebPart Part;
        internal string ZoneId;
        internal int ZoneIndex;
    }

    public class SPLimitedWebPartManager : IDisposable
    {
        readonly SPFile file;

        internal SPLimitedWebPartManager(SPWeb web, SPFile file) { Web = web; this.file = file; }

        public SPWeb Web { get; }

        public IEnumerable<System.Web.UI.WebControls.WebParts.WebPart> WebParts => file.WebParts.OrderBy(p => p.ZoneIndex).Select(p => p.Part).ToList();

        public void AddWebPart(System.Web.UI.WebControls.WebParts.WebPart webPart, string zoneId, int zoneIndex)
        {
            if (webPart is WebPart sharePointPart) sharePointPart.ZoneID = zoneId;
            file.WebParts.Add(new StoredWebPart { Part = webPart, ZoneId = zoneId, ZoneIndex = zoneIndex });
        }

        public void DeleteWebPart(System.Web.UI.WebControls.WebParts.WebPart webPart) { file.WebParts.RemoveAll(p => p.Part == webPart); }

        public void Dispose() { }
    }

    /// <summary>
    /// A zone: for each request it creates afresh the parts stored in it for the current page, and renders each
    /// part's child controls (Mono's WebPart cannot render itself).
    /// </summary>
    public class WebPartZone : Control
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            var file = SPContext.Current?.ListItem?.File;
            if (file == null) return;
            foreach (var stored in file.WebParts.Where(p => p.ZoneId.Equals(ID, StringComparison.OrdinalIgnoreCase)).OrderBy(p => p.ZoneIndex))
            {
                var part = (System.Web.UI.WebControls.WebParts.WebPart)Activator.CreateInstance(stored.Part.GetType());
                part.Title = stored.Part.Title;
                Controls.Add(part);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            foreach (Control part in Controls)
                foreach (Control child in part.Controls) child.RenderControl(writer);
        }
    }

    public class SPWebPartManager : Control { }
    public class WebPartAdder : Control { }
}
