using System.Linq;
using Microsoft.Office.Server.UserProfiles;
using Microsoft.SharePoint;
using PELLATOR.Common;
using PELLATOR.Web.Features.Profiles;
using Xunit;

namespace PELLATOR.Tests
{
    public class ProfilesTests
    {
        [Fact]
        public void ActivationEnsuresTheSectionAndItsPropertiesInOrder()
        {
            var site = Farm.StructuredSite("profiles");
            var context = SPServiceContext.GetContext(site);
            var core = new UserProfileConfigManager(context).ProfilePropertyManager.GetCoreProperties();
            var subtype = new UserProfileManager(context).DefaultProfileSubtypeProperties;
            var names = new[] { "MyBio", "EmployeeID", "ILikeTrees", "TermSet" };

            Farm.Activate(new ProfilesEventReceiver(), site.Features.Add(Constants.Features.Profiles));
            core.GetPropertyByName("MyBio").DisplayName = "Changed";
            Farm.Activate(new ProfilesEventReceiver(), site.Features.Add(Constants.Features.Profiles));

            var section = core.GetSectionByName("PELLATORSection");
            Assert.Equal("PELLATOR Section", section.DisplayName);
            var order = subtype.GetSectionByName("PELLATORSection").DisplayOrder;
            Assert.Equal(names.Select((n, i) => order + i + 1), names.Select(n => subtype.GetPropertyByName(n).DisplayOrder));
            Assert.Equal(new[] { "HTML", "string (Single Value)", "boolean", "string (Single Value)" }, names.Select(n => core.GetPropertyByName(n).Type));
            Assert.Equal(new[] { 3600, 255, 0, 3600 }, names.Select(n => core.GetPropertyByName(n).Length));
            Assert.Equal("My Bio", core.GetPropertyByName("MyBio").DisplayName);
            Assert.Equal(Constants.Taxonomy.TermSetId, core.GetPropertyByName("TermSet").TermSet.Id);
            Assert.All(names.Select(n => core.GetPropertyByName(n)), p => Assert.True(p.IsSearchable && !p.IsAlias && !p.IsMultivalued));
            Assert.All(names.Select(n => subtype.GetPropertyByName(n)), p =>
            {
                Assert.True(p.IsUserEditable && p.ProfileTypeProperty.IsVisibleOnEditor && p.ProfileTypeProperty.IsVisibleOnViewer && p.ProfileTypeProperty.IsReplicable);
                Assert.Equal(PrivacyPolicy.OptOut, p.PrivacyPolicy);
                Assert.Equal(Privacy.Public, p.DefaultPrivacy);
            });
        }
    }
}
