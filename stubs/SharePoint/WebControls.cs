// Stand-in for SharePoint Server 2013 web controls (Microsoft.SharePoint.WebControls): FieldValue renders a field of
// the current page's item; the other controls that the master page class declares are bare controls.
using System;
using System.Web;
using System.Web.UI;

namespace Microsoft.SharePoint.WebControls
{
    public class FieldValue : Control
    {
        public string FieldName { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Convert.ToString(SPContext.Current?.ListItem?[FieldName])));
        }
    }

    /// <summary>
    /// These render only their child controls, while the SharePoint controls of these names write
    /// markup of their own.
    /// </summary>
    public class AjaxDelta : Control { }
    public class AspMenu : Control { }
    public class CacheManifestLink : Control { }
    public class ClusteredSPLinkButton : Control { }
    public class CssLink : Control { }
    public class CssRegistration : Control { }
    public class CustomJSUrl : Control { }
    public class DelegateControl : Control { }
    public class DeveloperDashboard : Control { }
    public class DeveloperDashboardLauncher : Control { }
    public class EncodedLiteral : Control { }
    public class FormDigest : Control { }
    public class ImageLink : Control { }
    public class ListSiteMapPath : Control { }
    public class PageStateActionButton : Control { }
    public class PageTitle : Control { }
    public class PopoutMenu : Control { }
    public class ProjectProperty : Control { }
    public class RobotsMetaTag : Control { }
    public class SPClientIDGenerator : Control { }
    public class SPHierarchyDataSourceControl : Control { }
    public class SPHtmlTag : Control { }
    public class SPLinkButton : Control { }
    public class SPNavigationManager : Control { }
    public class SPNoScript : Control { }
    public class SPPinnedSiteTile : Control { }
    public class SPRememberScroll : Control { }
    public class SPRibbon : Control { }
    public class SPRibbonPeripheralContent : Control { }
    public class SPSharePromotedActionButton : Control { }
    public class SPShortcutIcon : Control { }
    public class SPSimpleSiteLink : Control { }
    public class SPSyncPromotedActionButton : Control { }
    public class SPTitleBreadcrumb : Control { }
    public class SPTreeView : Control { }
    public class ScriptBlock : Control { }
    public class ScriptLink : Control { }
    public class SharePointForm : Control { }
    public class SiteActions : Control { }
    public class SiteLogoImage : Control { }
    public class SoapDiscoveryLink : Control { }
    public class StartScript : Control { }
    public class ThemedClusteredHoverImage : Control { }
}
