using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation.Host;
using System.Management.Automation.Runspaces;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Publishing;
using PELLATOR.Common;
using PELLATOR.Data;
using PELLATOR.Data.Categories;
using PELLATOR.DataCreator;
using Xunit;

namespace PELLATOR.Tests
{
    /// <summary>The Management Shell's part: a runspace with the two cmdlets registered and a host that keeps what it is shown.</summary>
    class Shell : PSHost
    {
        public readonly List<string> Lines = new List<string>();
        public override PSHostUserInterface UI => new Recorder(Lines);

        public object Run(string name, params object[] arguments)
        {
            var configuration = RunspaceConfiguration.Create();
            configuration.Cmdlets.Append(new CmdletConfigurationEntry("New-Category", typeof(NewCategory), null));
            configuration.Cmdlets.Append(new CmdletConfigurationEntry("New-Page", typeof(NewPage), null));
            using (var runspace = RunspaceFactory.CreateRunspace(this, configuration))
            {
                runspace.Open();
                var command = new Command(name);
                for (var i = 0; i < arguments.Length; i++)
                {
                    var parameter = arguments[i] as string;
                    if (parameter != null && parameter.StartsWith("-")) command.Parameters.Add(parameter.Substring(1), arguments[++i]);
                    else command.Parameters.Add(null, arguments[i]);
                }
                var pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(command);
                return pipeline.Invoke().Single().BaseObject;
            }
        }

        class Recorder : PSHostUserInterface
        {
            readonly List<string> lines;
            public Recorder(List<string> lines) { this.lines = lines; }
            public override void WriteLine(string value) { lines.Add(value); }
            public override void WriteLine(ConsoleColor foregroundColor, ConsoleColor backgroundColor, string value) { lines.Add(value); }
            public override void WriteErrorLine(string value) { lines.Add("ERROR " + value); }
        }
    }

    public class CmdletTests
    {
        [Fact]
        public void NewCategoryAddsARollupCategory()
        {
            var site = Farm.StructuredSite("cmdlet-category");
            var result = (BaseResult)new Shell().Run("New-Category", site.Url, "News");
            new Shell().Run("New-Category", "-Category", "Sport", "-Url", site.Url);

            Assert.Equal("News", result.Title);
            var categories = new CategoryEntitiesDataContext(site.Url).CategoryLookup.ToList();
            Assert.Equal(new[] { "News", "Sport" }, categories.Select(c => c.Title));
            Assert.All(categories, c => Assert.IsType<RollupCategory>(c));
            Assert.Equal(categories.Select(c => (int?)c.Id), site.RootWeb.Lists["Category Lookup"].Items.Select(i => (int?)i.ID));
        }

        [Fact]
        public void NewPagePublishesAPageWithItsCategory()
        {
            var site = Farm.StructuredSite("cmdlet-page");
            new Shell().Run("New-Category", site.Url, "News");
            var result = (NewPageResult)new Shell().Run("New-Page", site.Url, "Hello World", "PELLATORWebPartPageLayout", "News");
            new Shell().Run("New-Page", site.Url + "/Category/Rollup", "Deeper", "PELLATORWebPartPageLayout.aspx", "news");

            Assert.Equal("hello+world.aspx", result.Title);
            Assert.Equal("PELLATORWebPartPageLayout.aspx", result.PageLayout);
            var file = site.RootWeb.GetFile("Pages/hello+world.aspx");
            Assert.Equal(result.Id, file.Item.UniqueId);
            Assert.Equal("Hello World", file.Item[SPBuiltInFieldId.Title]);
            Assert.Equal("Rollup Article", site.RootWeb.Lists["Pages"].ContentTypes.Single(c => c.Id == (SPContentTypeId)file.Item["ContentTypeId"]).Name);
            var category = ((SPFieldLookupValueCollection)file.Item[Constants.SiteColumns.CategoryLookup.Id]).Single();
            Assert.Equal("News", category.LookupValue);
            Assert.Equal(SPFileLevel.Published, file.Level);
            Assert.Equal(SPFile.SPCheckOutType.None, file.CheckOutType);
            Assert.NotNull(site.RootWeb.GetFile("/Category/Rollup/Pages/Deeper.aspx"));
        }

        [Fact]
        public void BindingAndLookupFailuresMakeNothing()
        {
            var site = Farm.StructuredSite("cmdlet-errors");
            var plain = Farm.NewSite("cmdlet-plain");
            var shell = new Shell();

            Assert.Contains("'Category'", Assert.ThrowsAny<Exception>(() => shell.Run("New-Category", "-Url", site.Url, "-Category", "")).Message);
            Assert.Contains("Category", Assert.ThrowsAny<Exception>(() => shell.Run("New-Category", site.Url)).Message);
            Assert.Empty(site.RootWeb.Lists["Category Lookup"].Items);

            shell.Run("New-Category", site.Url, "News");
            var errors = new[]
            {
                ((NewPageResult)shell.Run("New-Page", site.Url, "A", "Missing", "News")).Error,
                ((NewPageResult)shell.Run("New-Page", site.Url, "B", "PELLATORWebPartPageLayout", "Missing")).Error,
                ((NewPageResult)shell.Run("New-Page", plain.Url, "C", "PELLATORWebPartPageLayout", "News")).Error
            };
            Assert.Equal(new[] { "The page layout Missing.aspx was not found.", "The Missing category was not found.", " is not a publishing site." }, errors);
            Assert.Equal(errors.Select(e => "ERROR " + e), shell.Lines.Where(l => l.StartsWith("ERROR ")));
            Assert.Equal(new[] { "rolluparticles.aspx" }, site.RootWeb.Lists["Pages"].RootFolder.Files.Select(f => f.Name));
        }

        [Fact]
        public void EntitiesAreReadAsTheirMostDerivedClass()
        {
            var site = Farm.StructuredSite("cmdlet-read");
            new Shell().Run("New-Category", site.Url, "News");
            new Shell().Run("New-Page", site.Url, "Hello", "PELLATORWebPartPageLayout", "News");
            site.RootWeb.GetFile("Pages/Hello.aspx").Item[Constants.SiteColumns.RollupDate.Id] = new DateTime(2020, 5, 17);

            var articles = new RollupEntitiesDataContext(site.Url).Articles.OrderBy(a => a.Title).ToList();
            Assert.All(articles, a => Assert.IsType<Article>(a));
            Assert.Equal(new[] { "Hello", "Rollup Articles" }, articles.Select(a => a.Title));
            Assert.Equal(new DateTime(2020, 5, 17).ToShortDateString(), articles[0].Date);
            Assert.Equal("N/A", articles[1].Date);
            Assert.Equal(new CategoryEntitiesDataContext(site.Url).CategoryLookup.Single().Id, articles[0].CategoryLookupId);
            Assert.Equal("News", articles[0].CategoryLookupTitle);
            Assert.Equal("/Pages/hello.aspx", articles[0].Url);
            Assert.Throws<InvalidOperationException>(() => articles[0].Name);
        }
    }
}
