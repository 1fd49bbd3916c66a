using System;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.IO;

namespace PELLATOR.ScriptRunner {
    class Program {
        static void Main(string[] args) {

            // get parms
            string scriptToRun = string.Empty;
            if (args.Length < 1) {
                throw new ArgumentException(
                    "No script to run.");
            }
            else {
                scriptToRun = args.First();
                // Case-insensitive check, so "deploy" and "Deploy.PS1" both resolve to one script
                // file; only a missing extension is appended.
                if (!scriptToRun.ToLowerInvariant().EndsWith(
                        ".ps1"))
                    scriptToRun += ".ps1";
            }

            // setup a powershell enivronment to run the script in since PowerShell scripts
            // are not allowed to be executed directly
            using (Runspace runspace = RunspaceFactory.CreateRunspace(
                    new SilentHost())) {

                PSSnapInException snapInException = null;
                runspace.RunspaceConfiguration.AddPSSnapIn(
                    "Microsoft.SharePoint.PowerShell", out snapInException);

                // A snap-in load failure stops the run before the runspace is opened.
                if (snapInException != null) {
                    throw snapInException.ErrorRecord.Exception;
                }

                runspace.Open();
                Pipeline pipeline = runspace.CreatePipeline();

                // locate script to run
                string assemblyPath = Environment.GetCommandLineArgs().First();
                // Strips the last path segment, the executable name, leaving the folder with
                // its trailing separator, '\\' on Windows or '/' under Mono. Replace removes every
                // match of that name, so a folder whose path also contains the name is altered too.
                assemblyPath = assemblyPath.Replace(
                    assemblyPath.Split(
                        '\\', '/').Last(), string.Empty);
                string fullPath = 
                        Path.Combine(assemblyPath, scriptToRun);
                Command command = new Command(fullPath);

                // build up parms to pass to PowerShell script
                // note that since we are using PS parameters, you will need to have 
                // a parameter block in your Powershell script as follows:
                // 
                // Param (
                //    [parm1],
                //    [parm2]
                // )
                // 
                args.Skip(1).ToList().ForEach(arg => command.Parameters.Add(null, arg));

                // run script
                pipeline.Commands.Add(command);
                // Output and errors are discarded; only a terminating error surfaces, as an
                // exception.
                pipeline.Invoke();
            }
        }
    }
}
