using System;
using System.IO;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using PELLATOR.Common;
using PELLATOR.Web.Features.Structure;

namespace PELLATOR.Tests
{
    /// <summary>Does the host's part for a test: a web application of its own, features activated as SharePoint does.</summary>
    static class Farm
    {
        public static SPWebApplication NewWebApplication(string name)
        {
            return new SPWebApplication("http://" + name + "/", Path.Combine(Path.GetTempPath(), "pellator-tests", name));
        }

        public static SPSite NewSite(string name)
        {
            return NewWebApplication(name).Sites.Add("/", name, "A test site.", 1033, "BLANKINTERNET#0", "Administrator", "Administrator", "admin@test.example");
        }

        public static SPFeature Activate(SPFeatureReceiver receiver, SPFeature feature)
        {
            receiver.FeatureActivated(new SPFeatureReceiverProperties { Feature = feature });
            return feature;
        }

        public static SPFeature WebApplicationFeature(SPWebApplication app, Guid id)
        {
            return new SPFeature { DefinitionId = id, Definition = new SPFeatureDefinition(), Parent = app };
        }

        public static SPSite StructuredSite(string name)
        {
            var site = NewSite(name);
            Activate(new StructureEventReceiver(), site.Features.Add(Constants.Features.Structure));
            return site;
        }
    }
}
