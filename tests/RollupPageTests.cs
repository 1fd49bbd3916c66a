using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PELLATOR.Tests
{
    public class RollupPageTests
    {
        [Fact]
        public void TheStartServesTheRollupPageWithTheArticles()
        {
            var commands = System.IO.Path.GetTempFileName();
            File.WriteAllLines(commands, new[]
            {
                "New-Category http://localhost/ News",
                "New-Page http://localhost/ \"Zebra\" PELLATORWebPartPageLayout News",
                "New-Page -Url http://localhost/ -Title \"Tom <&> Jerry\" -PageLayout PELLATORWebPartPageLayout -Category News",
                "New-Page http://localhost/Category/Rollup Hidden PELLATORWebPartPageLayout News"
            });
            var host = Programs.Path("examples/FarmHost", "FarmHost.exe");

            var output = Programs.Run(host, commands + " /Pages/RollupArticles.aspx /Pages/RollupArticles.aspx /Pages/zebra.aspx", Path.GetTempPath(), out var exitCode);

            Assert.True(exitCode == 0, output);
            var pages = Regex.Split(output, "^GET ", RegexOptions.Multiline);
            Assert.Equal(4, pages.Length);
            foreach (var rollup in new[] { pages[1], pages[2] })
            {
                Assert.Contains("<h1>Rollup Articles</h1>", rollup);
                Assert.Contains("<span id=\"ctl00_lblYear\">" + DateTime.Today.Year + "</span>", rollup);
                var entries = Regex.Matches(rollup, @"float:left;"">\s*(.*?)\s*</div>\s*<div style=""float:left;"">\s*<a href='(.*?)'>Read...</a>");
                Assert.Equal(new[] { "Rollup Articles&nbsp; /Pages/rolluparticles.aspx", "Tom &lt;&amp;&gt; Jerry&nbsp; /Pages/tom+%3c%26%3e+jerry.aspx", "Zebra&nbsp; /Pages/zebra.aspx" },
                    entries.Cast<Match>().Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
            }
            Assert.Contains("<h1>Zebra</h1>", pages[3]);
            Assert.Contains("<span id=\"ctl00_lblYear\">", pages[3]);
        }
    }
}
