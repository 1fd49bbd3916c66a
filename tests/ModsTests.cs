using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Administration;
using PELLATOR.Common;
using PELLATOR.Web.Features.Mods;
using Xunit;

namespace PELLATOR.Tests
{
    public class ModsTests
    {
        [Fact]
        public void ActivationAddsTheSafeControlAndDeactivationRemovesIt()
        {
            var app = Farm.NewWebApplication("mods");
            var webConfig = Path.Combine(Path.GetTempPath(), "pellator-tests", "mods", "web.config");
            var before = File.ReadAllText(webConfig);
            app.AddMod<ModsTests>("configuration/SharePoint/SafeControls", "SafeControl[@Namespace='Other']", "<SafeControl Namespace=\"Other\" />",
                SPWebConfigModification.SPWebConfigModificationType.EnsureChildNode);
            var feature = Farm.WebApplicationFeature(app, Constants.Features.Mods);
            var properties = new Microsoft.SharePoint.SPFeatureReceiverProperties { Feature = feature };
            XElement[] Ours() => XDocument.Load(webConfig).Descendants("SafeControl").Where(e => (string)e.Attribute("Namespace") == "PELLATOR.Web").ToArray();

            new ModsEventReceiver().FeatureActivated(properties);
            new ModsEventReceiver().FeatureActivated(properties);
            var entry = Assert.Single(Ours());
            Assert.Equal(typeof(ModsEventReceiver).Assembly.FullName, (string)entry.Attribute("Assembly"));
            Assert.Equal("*", (string)entry.Attribute("TypeName"));
            Assert.Equal("True", (string)entry.Attribute("Safe"));

            new ModsEventReceiver().FeatureDeactivating(properties);
            Assert.Empty(Ours());
            Assert.Single(XDocument.Load(webConfig).Descendants("SafeControl"), e => (string)e.Attribute("Namespace") == "Other");
            app.RemoveMods<ModsTests>();
            app.UpdateMods();
            Assert.Equal(before, File.ReadAllText(webConfig));
        }
    }
}
