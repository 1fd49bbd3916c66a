/*
 * Gives a SharePoint publishing master page typed access to its server controls and writes the
 * current year into a label on load. The protected fields are matched by ID to server controls in
 * the master markup, and ASP.NET assigns those controls to them when the page is built, so code
 * here can reach them without FindControl. ContentPlaceHolder fields are regions that page layouts
 * and pages fill with Content controls. AjaxDelta fields wrap regions that SharePoint can
 * re-render on their own.
 */
using System;

namespace PELLATOR.Web
{
    /// <summary>
    /// Derives from ASP.NET MasterPage rather than from BaseLayout, so the publishing layout base
    /// behaviour does not run here. Page layout classes such as PELLATORWebPartPageLayout derive
    /// from BaseLayout instead.
    /// </summary>
    public class PELLATORPublishingMasterPage : System.Web.UI.MasterPage
    {
        #region Control field declarations

        /// <summary>
        /// This field has the same name as its type, so inside this class the bare name SPHtmlTag
        /// means the field. The global:: prefix on each declaration makes type names resolve to
        /// their namespaces and not to a same-named field such as this one or ScriptManager.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.SPHtmlTag SPHtmlTag;
        /// <summary>
        /// As a server-side head element, this becomes Page.Header for a page using the master,
        /// which is where controls and code add head content at run time.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::Microsoft.SharePoint.WebControls.SPPinnedSiteTile SPPinnedSiteTile1;
        protected global::Microsoft.SharePoint.WebControls.RobotsMetaTag RobotsMetaTag1;
        protected global::Microsoft.SharePoint.WebControls.PageTitle PageTitle1;
        /// <summary>
        /// When a content page gives no Content control for a placeholder, ASP.NET renders the
        /// placeholder's default markup instead. Each placeholder field can therefore show either
        /// master-defined or page-defined content, depending on the page.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderPageTitle;
        protected global::Microsoft.SharePoint.WebControls.ProjectProperty ProjectProperty1;
        protected global::Microsoft.SharePoint.WebControls.SPShortcutIcon SPShortcutIcon1;
        protected global::Microsoft.SharePoint.WebControls.StartScript StartScript1;
        protected global::Microsoft.SharePoint.WebControls.CssLink CssLink1;
        protected global::Microsoft.SharePoint.WebControls.CacheManifestLink CacheManifestLink1;
        /// <summary>
        /// Each ScriptLink registers script with SharePoint's script loading for the page. Each of
        /// the five fields is its own control with its own ID.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.ScriptLink ScriptLink1;
        protected global::Microsoft.SharePoint.WebControls.ScriptLink ScriptLink2;
        protected global::Microsoft.SharePoint.WebControls.ScriptLink ScriptLink3;
        protected global::Microsoft.SharePoint.WebControls.ScriptLink ScriptLink4;
        protected global::Microsoft.SharePoint.WebControls.ScriptLink ScriptLink5;
        protected global::Microsoft.SharePoint.WebControls.CustomJSUrl CustomJSUrl1;
        protected global::Microsoft.SharePoint.WebControls.SoapDiscoveryLink SoapDiscoveryLink1;
        /// <summary>
        /// An AjaxDelta marks a region that SharePoint's minimal download strategy can send and
        /// replace by itself when moving between pages. Content inside it, here the extra head
        /// placeholder, is refreshed without a full page reload. The other Delta fields follow the
        /// same pattern.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderAdditionalPageHead;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderAdditionalPageHead;
        /// <summary>
        /// A DelegateControl renders the control that activated features register for its
        /// ControlId. What appears at each delegate field therefore changes with the features
        /// turned on, not with this code.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderBodyAreaClass;
        protected global::Microsoft.SharePoint.WebControls.CssRegistration CssRegistration1;
        protected global::Microsoft.SharePoint.WebControls.ImageLink ImageLink1;
        protected global::Microsoft.SharePoint.WebControls.SPNoScript SPNoScript1;
        protected global::Microsoft.SharePoint.WebControls.SPClientIDGenerator SPClientIDGenerator1;
        /// <summary>
        /// SharePoint's server form. ASP.NET requires controls that post back to sit inside a
        /// server form.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.SharePointForm SharePointForm1;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaSPWebPartManager;
        /// <summary>
        /// Coordinates web parts and zones on pages using the master, including zones such as
        /// wpzTop in the web part page layout. ASP.NET allows a single web part manager per page,
        /// so layouts must not add their own.
        /// </summary>
        protected global::Microsoft.SharePoint.WebPartPages.SPWebPartManager SPWebPartManager1;
        /// <summary>
        /// ASP.NET AJAX allows one ScriptManager per page and needs it for WebPartAdderUpdatePanel
        /// to do partial postbacks. Like SPHtmlTag, the field shares its type's short name.
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaDelegateControls;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl2;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl3;
        /// <summary>
        /// EncodedLiteral fields render their text HTML-encoded, so markup characters in it show as
        /// plain text.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral1;
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral2;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A1;
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral3;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A2;
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral4;
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral5;
        protected global::Microsoft.SharePoint.WebControls.EncodedLiteral EncodedLiteral6;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl ID_SuiteBarBrandingDelegate;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaSuiteLinks;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl ID_SuiteLinksDelegate;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaSuiteBarRight;
        /// <summary>
        /// Declared only as UserControl, so code in this class can use just the members of that
        /// base type on this control.
        /// </summary>
        protected global::System.Web.UI.UserControl IdWelcome;
        protected global::Microsoft.SharePoint.WebControls.SiteActions SiteActionsMenuMain;
        protected global::Microsoft.SharePoint.WebControls.ThemedClusteredHoverImage TopHelpLink;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaSPRibbon;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl GlobalDelegate0;
        protected global::Microsoft.SharePoint.WebControls.SPRibbon SPRibbon1;
        protected global::Microsoft.SharePoint.WebControls.SPRibbonPeripheralContent SPRibbonPeripheralContent1;
        protected global::Microsoft.SharePoint.WebControls.SPRibbonPeripheralContent RibbonTabRowRight;
        protected global::Microsoft.SharePoint.WebControls.SPSharePromotedActionButton SPSharePromotedActionButton1;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl4;
        protected global::Microsoft.SharePoint.WebControls.SPSyncPromotedActionButton SPSyncPromotedActionButton1;
        protected global::Microsoft.SharePoint.WebControls.PageStateActionButton PageStateActionButton;
        protected global::Microsoft.SharePoint.WebControls.ThemedClusteredHoverImage fullscreenmodeBtn;
        protected global::Microsoft.SharePoint.WebControls.ThemedClusteredHoverImage exitfullscreenmodeBtn;
        /// <summary>
        /// The developer dashboard shows diagnostic data only when it is turned on for the farm;
        /// the launcher field below is its separate control.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.DeveloperDashboard DeveloperDashboard1;
        protected global::Microsoft.SharePoint.WebControls.DeveloperDashboardLauncher DeveloperDashboardLauncher;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaSPNavigation;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder SPNavigation;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl PublishingConsoleDelegate;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaWebPartAdderUpdatePanelContainer;
        /// <summary>
        /// Lets the web part adder refresh just this panel by partial postback, which depends on
        /// the ScriptManager field above.
        /// </summary>
        protected global::System.Web.UI.UpdatePanel WebPartAdderUpdatePanel;
        protected global::Microsoft.SharePoint.WebPartPages.WebPartAdder WebPartAdder;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaSiteLogo;
        protected global::Microsoft.SharePoint.WebControls.SPSimpleSiteLink onetidProjectPropertyTitleGraphic;
        protected global::Microsoft.SharePoint.WebControls.SiteLogoImage onetidHeadbnnr2;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaBreadcrumbDropdown;
        protected global::Microsoft.SharePoint.WebControls.PopoutMenu GlobalBreadCrumbNavPopout;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderTitleBreadcrumb;
        protected global::Microsoft.SharePoint.WebControls.ListSiteMapPath ListSiteMapPath1;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaTopNavigation;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl topNavigationDelegate;
        protected global::System.Web.UI.WebControls.SiteMapDataSource topSiteMap;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderTopNavBar;
        protected global::Microsoft.SharePoint.WebControls.AspMenu TopNavigationMenu;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderPageTitleInTitleArea;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderPageTitleInTitleArea;
        protected global::Microsoft.SharePoint.WebControls.SPTitleBreadcrumb SPTitleBreadcrumb1;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderPageDescription;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderPageDescription;
        protected global::Microsoft.SharePoint.WebControls.ScriptBlock ScriptBlock1;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderSearchArea;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderSearchArea;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl5;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderLeftNavBar;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderLeftNavBar;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderLeftNavBarTop;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderQuickLaunchTop;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderLeftNavBarDataSource;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderCalendarNavigator;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderLeftActions;
        protected global::Microsoft.SharePoint.WebControls.SPNavigationManager QuickLaunchNavigationManager;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl6;
        protected global::System.Web.UI.WebControls.SiteMapDataSource QuickLaunchSiteMap;
        protected global::Microsoft.SharePoint.WebControls.AspMenu V4QuickLaunchMenu;
        protected global::Microsoft.SharePoint.WebControls.SPNavigationManager TreeViewNavigationManagerV4;
        protected global::Microsoft.SharePoint.WebControls.SPLinkButton idNavLinkSiteHierarchyV4;
        protected global::Microsoft.SharePoint.WebControls.DelegateControl DelegateControl7;
        protected global::Microsoft.SharePoint.WebControls.SPHierarchyDataSourceControl TreeViewDataSourceV4;
        protected global::Microsoft.SharePoint.WebControls.SPRememberScroll TreeViewRememberScrollV4;
        protected global::Microsoft.SharePoint.WebControls.SPTreeView WebTreeViewV4;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderQuickLaunchBottom;
        protected global::Microsoft.SharePoint.WebControls.ClusteredSPLinkButton idNavLinkViewAll;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPageStatusBar;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderMain;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderMain;
        /// <summary>
        /// This is the only control this class writes to. Page_Load replaces its Text, so any text
        /// set for it in markup is overwritten whenever Page_Load runs.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblYear;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaFormDigest;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderFormDigest;
        /// <summary>
        /// Emits the form digest value that SharePoint checks on postbacks that change data.
        /// Without it, such posts from pages using this master fail that validation.
        /// </summary>
        protected global::Microsoft.SharePoint.WebControls.FormDigest FormDigest1;
        /// <summary>
        /// These placeholders are not wrapped in AjaxDelta. Pages whose Content controls name one
        /// of these IDs depend on them, because ASP.NET throws when a Content control's
        /// ContentPlaceHolderID has no match in the master. Removing one of these fields and its
        /// markup can therefore break such pages.
        /// </summary>
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderSiteName;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderHorizontalNav;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderPageImage;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderTitleLeftBorder;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderMiniConsole;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderTitleRightMargin;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderTitleAreaSeparator;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderNavSpacer;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderLeftNavBarBorder;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderBodyLeftBorder;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderBodyRightMargin;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderTitleAreaClass;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderGlobalNavigation;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderGlobalNavigationSiteMap;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder WSSDesignConsole;
        protected global::Microsoft.SharePoint.WebControls.AjaxDelta DeltaPlaceHolderUtilityContent;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder PlaceHolderUtilityContent;
        protected global::Microsoft.SharePoint.WebControls.ScriptBlock ScriptBlock2;

        #endregion

        /// <summary>
        /// ASP.NET wires a method with this name and signature to the Load event when
        /// AutoEventWireup is on for the master. It sets lblYear from DateTime.Today.Year, the
        /// four-digit year on the web server's local clock, so the label changes at the server's
        /// midnight on New Year rather than the reader's.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.lblYear.Text = DateTime.Today.Year.ToString();
        }
    }
}
