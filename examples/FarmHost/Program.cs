/*
 * Program.Main starts an ASP.NET application domain over the program's folder and runs Host.Run
 * inside it, passing in the crawl password read from the launching domain's configuration. Run
 * builds the web application and site collection, then calls the feature receivers in a fixed
 * order. It then executes the optional command file through a PowerShell runspace and, last, sends
 * each page request through HttpRuntime with PageRequest. Only failed command lines make the exit
 * code 1.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Management.Automation.Runspaces;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using PELLATOR.Common;
using PELLATOR.DataCreator;
using PELLATOR.Web.Features.Mods;
using PELLATOR.Web.Features.Profiles;
using PELLATOR.Web.Features.Search;
using PELLATOR.Web.Features.Structure;
using PELLATOR.Web.Features.TaxonomyFixer;

namespace FarmHost
{
    /// <summary>
    /// FarmHost [COMMAND-FILE] [PAGE-URL...]: creates http://localhost/ rooted in this folder with its root site
    /// collection, sets on it the crawl account password of FarmHost.exe.config, activates the features as SharePoint
    /// does, runs the file's PowerShell command lines with the two cmdlets registered, then requests each page through
    /// ASP.NET and prints its HTML. The farm lives in memory, so all of it runs in the ASP.NET application domain.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Host derives from MarshalByRefObject, so the cast value is a proxy and Run executes
            // in the new domain; the password crosses as a plain string.
            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", AppDomain.CurrentDomain.BaseDirectory);
            return host.Run(args, ConfigurationManager.AppSettings["PELLATORCrawlAccountPassword"]);
        }
    }

    public class Host : MarshalByRefObject
    {
        public int Run(string[] args, string crawlAccountPassword)
        {
            // Counts command lines that threw; missing pages are printed as 404 but never counted.
            var failures = 0;
            // The physical root is the same folder that Request searches for page files.
            var app = new SPWebApplication("http://localhost/", HttpRuntime.AppDomainAppPath);
            var site = app.Sites.Add("/", "PELLATOR", "The PELLATOR portal.", 1033, "BLANKINTERNET#0", "Administrator", "Administrator", "admin@portal.example");
            Console.WriteLine("Created {0}", site.Url);
            app.Properties["PELLATORCrawlAccountPassword"] = crawlAccountPassword;

            // Mods and Search are built by hand with the web application as parent, while the
            // others are added to the site; Structure is upgraded to VersionTwo right after
            // activation, before TaxonomyFixer runs.
            Activate("Mods", new ModsEventReceiver(), new SPFeature { DefinitionId = Constants.Features.Mods, Definition = new SPFeatureDefinition(), Parent = app });
            var structure = Activate("Structure", new StructureEventReceiver(), site.Features.Add(Constants.Features.Structure));
            new StructureEventReceiver().FeatureUpgrading(new SPFeatureReceiverProperties { Feature = structure }, "VersionTwo", new Dictionary<string, string>());
            Console.WriteLine("Upgraded Structure: VersionTwo");
            Activate("TaxonomyFixer", new TaxonomyFixerEventReceiver(), site.Features.Add(Constants.Features.TaxonomyFixer));
            Activate("Search", new SearchEventReceiver(), new SPFeature { DefinitionId = Constants.Features.Search, Definition = new SPFeatureDefinition(), Parent = app });
            Activate("Profiles", new ProfilesEventReceiver(), site.Features.Add(Constants.Features.Profiles));

            // With no arguments nothing runs and the result is 0; pages are requested even when
            // command lines failed.
            if (args.Length > 0) failures += RunCommands(args[0]);
            foreach (var page in args.Skip(1)) Request(page);
            return failures == 0 ? 0 : 1;
        }

        static SPFeature Activate(string name, SPFeatureReceiver receiver, SPFeature feature)
        {
            // Only FeatureActivated is invoked, on a receiver instance used this once.
            receiver.FeatureActivated(new SPFeatureReceiverProperties { Feature = feature });
            Console.WriteLine("Activated {0}", name);
            return feature;
        }

        /// <summary>Runs each line as a command: named (-Name value) and positional parameters, "quoted values".</summary>
        static int RunCommands(string path)
        {
            var configuration = RunspaceConfiguration.Create();
            // Registering the two cmdlet types under these names lets a command line call them
            // directly.
            configuration.Cmdlets.Append(new CmdletConfigurationEntry("New-Category", typeof(NewCategory), null));
            configuration.Cmdlets.Append(new CmdletConfigurationEntry("New-Page", typeof(NewPage), null));
            var failures = 0;
            // One runspace serves the whole file, while each line gets its own pipeline.
            using (var runspace = RunspaceFactory.CreateRunspace(new ConsoleHost(), configuration))
            {
                runspace.Open();
                foreach (var line in File.ReadAllLines(path).Where(l => l.Trim().Length > 0))
                {
                    Console.WriteLine("PS> {0}", line);
                    // A token is either a double-quoted run, kept without its quotes in group 1,
                    // or a run of non-space characters in group 2; the first token is the command
                    // name.
                    var tokens = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().ToList();
                    var command = new Command(tokens[0].Value);
                    for (var i = 1; i < tokens.Count; i++)
                    {
                        // Only an unquoted token starting with '-' names a parameter, and it takes
                        // the next token as its value; for New-Page -Title "Home page" x this
                        // gives Title = Home page, then x as a positional value.
                        var name = tokens[i].Groups[2].Success && tokens[i].Value.StartsWith("-") ? tokens[i].Value.Substring(1) : null;
                        if (name != null && i + 1 < tokens.Count) i++;
                        command.Parameters.Add(name, tokens[i].Groups[1].Success ? tokens[i].Groups[1].Value : tokens[i].Value);
                    }
                    var pipeline = runspace.CreatePipeline();
                    pipeline.Commands.Add(command);
                    try
                    {
                        // Every public property of each output object is printed by reflection,
                        // one per line.
                        foreach (var result in pipeline.Invoke())
                            foreach (var property in result.BaseObject.GetType().GetProperties())
                                Console.WriteLine("  {0}: {1}", property.Name, property.GetValue(result.BaseObject));
                    }
                    catch (Exception e)
                    {
                        // Any exception counts as one failure and the loop continues with the next
                        // line.
                        failures++;
                        Console.WriteLine("  Error: {0}", e.Message);
                    }
                }
            }
            return failures;
        }

        /// <summary>Requests a page of the web application, finding its file whatever the case of the URL, and prints it.</summary>
        static void Request(string url)
        {
            var path = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? new Uri(url).AbsolutePath : url;
            var root = HttpRuntime.AppDomainAppPath;
            // Every file under the root is compared, as a '/'-prefixed relative path, with the
            // unescaped URL path, ignoring case; with root /app/, the file /app/Pages/Home.aspx
            // matches /pages/home.aspx, and the first match wins.
            var physical = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => ("/" + f.Substring(root.Length).TrimStart('/')).Equals(Uri.UnescapeDataString(path), StringComparison.OrdinalIgnoreCase));
            Console.WriteLine("GET {0}", path);
            if (physical == null)
            {
                Console.WriteLine("404 Not Found");
                return;
            }
            var output = new StringWriter();
            // The request uses the file's own casing, not the URL's.
            var request = new PageRequest("/" + physical.Substring(root.Length).TrimStart('/'), physical, output);
            HttpRuntime.ProcessRequest(request);
            // ProcessRequest may finish on another thread, so output is read only after
            // EndOfRequest has signalled Done.
            request.Done.WaitOne();
            Console.WriteLine(output);
        }
    }

    /// <summary>A request for a page in any folder of the application, on the host localhost.</summary>
    class PageRequest : SimpleWorkerRequest
    {
        readonly string path;
        readonly string physicalPath;

        /// <summary>
        /// The base class receives the page path without its leading slash and no query string.
        /// </summary>
        public PageRequest(string path, string physicalPath, TextWriter output) : base(path.TrimStart('/'), null, output)
        {
            this.path = path;
            this.physicalPath = physicalPath;
        }

        /// <summary>
        /// Done is never reset, so each instance serves one request.
        /// </summary>
        public ManualResetEvent Done { get; } = new ManualResetEvent(false);

        /// <summary>
        /// These overrides make ASP.NET see the page at its subfolder path, mapped to the found
        /// file, with no extra path info.
        /// </summary>
        public override string GetFilePath() { return path; }
        public override string GetUriPath() { return path; }
        public override string GetPathInfo() { return string.Empty; }
        public override string GetFilePathTranslated() { return physicalPath; }
        public override string GetServerName() { return "localhost"; }
        /// <summary>
        /// The base call runs first, so a waiter wakes only after the response is complete.
        /// </summary>
        public override void EndOfRequest() { base.EndOfRequest(); Done.Set(); }
    }

    /// <summary>A Management Shell host that writes to the console.</summary>
    class ConsoleHost : PSHost
    {
        public override PSHostUserInterface UI { get; } = new ConsoleUserInterface();

        class ConsoleUserInterface : PSHostUserInterface
        {
            /// <summary>
            /// Colors are ignored, and error lines go to standard output like any other line.
            /// </summary>
            public override void WriteLine(string value) { Console.WriteLine(value); }
            public override void WriteLine(ConsoleColor foregroundColor, ConsoleColor backgroundColor, string value) { Console.WriteLine(value); }
            public override void WriteErrorLine(string value) { Console.WriteLine(value); }
        }
    }
}
