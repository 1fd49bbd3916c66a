using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Collections.Generic;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Security;
using Microsoft.SharePoint.WebControls;
using System.Reflection;
using PELLATOR.Common;

namespace PELLATOR.Web.Features.Mods
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("c1ce474d-34f9-4fce-8855-70ebba64c6a2")]
    public class ModsEventReceiver : SPFeatureReceiver
    {
        /// <summary>
        /// The cast assumes a web-application-scoped feature.
        /// </summary>
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            SPWebApplication webApp = (SPWebApplication)properties.Feature.Parent;

            // Registers every type in the PELLATOR.Web namespace of this assembly as a safe
            // control, so pages can host its controls and web parts.
            var attributes = new Dictionary<string, string>
            {
                { "Assembly", Assembly.GetExecutingAssembly().FullName },
                { "Namespace", Constants.Misc.WebNamespce },
                { "TypeName", "*" },
                { "Safe", bool.TrueString }
            };

            // The modification is keyed by the receiver type, so deactivation can remove exactly
            // the entries it added.
            Utilities.AddElementMod<ModsEventReceiver>(webApp, Constants.Mods.SafeControlElement, Constants.Mods.SafeControlXPath, attributes);
            // Nothing is written to web.config until the modifications are applied here.
            Utilities.UpdateMods(webApp);
        }

        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
            SPWebApplication webApp = (SPWebApplication)properties.Feature.Parent;
            // Removal has no effect on the servers until UpdateMods applies it.
            Utilities.RemoveMods<ModsEventReceiver>(webApp);
            Utilities.UpdateMods(webApp);
        }
    }
}
