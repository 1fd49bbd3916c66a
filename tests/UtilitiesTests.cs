/*
 * Unit tests for the string, content type id and field schema extension methods in
 * `PELLATOR.Common`. The assembly attribute here turns off parallel test runs for the whole test
 * assembly, which the environment variable and site setup in the other test classes depend on.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint;
using PELLATOR.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELLATOR.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void NamesAndUrlsAreDerivedFromDisplayNames()
        {
            // The internal name is the display name with its spaces removed, prefixed by the group
            // and an underscore when a group is given.
            Assert.Equal("HR_StartDate", "Start Date".GetInternalName("HR"));
            Assert.Equal("StartDate", "Start Date".GetInternalName());
            Assert.Equal("MyTeam", "My Team".GetUrlFromWebName());
        }

        [Fact]
        public void ChildContentTypeIdIsParentThen00ThenTheGuidDigits()
        {
            var id = new Guid("B7851C16-669A-4296-880F-04D10E833F11");
            // The child id is the parent id, then "00", then the GUID's 32 hex digits in upper
            // case without dashes.
            Assert.Equal("0x010100B7851C16669A4296880F04D10E833F11", new SPContentTypeId("0x0101").GetContentTypeId(id).ToString());
        }

        [Fact]
        public void SchemaGetsIdAndNameFirstOnTheFieldElement()
        {
            var id = Guid.NewGuid();
            var field = new SPField(null, "Text", "Start Date") { Group = "HR" };
            var schema = XElement.Parse(field.GetSchemaForFieldWithIdAndInteralName(id, "HR_StartDate"));
            // The `ID` and `Name` attributes must come before the field's own attributes, which
            // keep their order.
            Assert.Equal(new[] { "ID", "Name", "Type", "DisplayName", "Group" }, schema.Attributes().Select(a => a.Name.LocalName));
            Assert.Equal(id.ToString(), (string)schema.Attribute("ID"));
            Assert.Equal("HR_StartDate", (string)schema.Attribute("Name"));
        }
    }
}
