// Stand-in for Windows PowerShell 5.1 (System.Management.Automation.Runspaces): a runspace runs registered cmdlets
// in-process and hands scripts and other commands to PowerShell 7 (pwsh on PATH) as a child process.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Management.Automation.Host;
using System.Reflection;
using System.Text;

namespace System.Management.Automation.Runspaces
{
    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace(PSHost host) { return CreateRunspace(host, RunspaceConfiguration.Create()); }

        public static Runspace CreateRunspace(PSHost host, RunspaceConfiguration runspaceConfiguration) { return new Runspace(host, runspaceConfiguration); }
    }

    public class Runspace : IDisposable
    {
        internal Runspace(PSHost host, RunspaceConfiguration configuration) { Host = host; RunspaceConfiguration = configuration; }

        internal PSHost Host { get; }
        public RunspaceConfiguration RunspaceConfiguration { get; }
        internal bool IsOpen { get; private set; }

        public void Open() { IsOpen = true; }

        public Pipeline CreatePipeline() { return new Pipeline(this); }

        public void Dispose() { IsOpen = false; }
    }

    public class RunspaceConfiguration
    {
        static readonly string[] KnownSnapIns = { "Microsoft.SharePoint.PowerShell" };

        public static RunspaceConfiguration Create() { return new RunspaceConfiguration(); }

        public RunspaceConfigurationEntryCollection<CmdletConfigurationEntry> Cmdlets { get; } = new RunspaceConfigurationEntryCollection<CmdletConfigurationEntry>();

        public void AddPSSnapIn(string name, out PSSnapInException warning)
        {
            // Only names listed in KnownSnapIns count as installed, and nothing is loaded, whereas
            // PowerShell loads the snap-in and adds its cmdlets.
            warning = KnownSnapIns.Contains(name, StringComparer.OrdinalIgnoreCase) ? null : new PSSnapInException(string.Format("The Windows PowerShell snap-in '{0}' is not installed on this computer.", name));
        }
    }

    public class RunspaceConfigurationEntryCollection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();

        public void Append(T item) { items.Add(item); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CmdletConfigurationEntry
    {
        /// <summary>
        /// The help file name is dropped here, unlike PowerShell, which keeps it as HelpFileName.
        /// </summary>
        public CmdletConfigurationEntry(string name, Type implementingType, string helpFileName) { Name = name; ImplementingType = implementingType; }
        public string Name { get; }
        public Type ImplementingType { get; }
    }

    public class Pipeline
    {
        readonly Runspace runspace;

        internal Pipeline(Runspace runspace) { this.runspace = runspace; }

        public CommandCollection Commands { get; } = new CommandCollection();

        public Collection<PSObject> Invoke()
        {
            if (!runspace.IsOpen) throw new InvalidOperationException("The runspace is not open.");
            var results = new Collection<PSObject>();
            // Each command runs on its own and their outputs are simply joined, whereas a
            // PowerShell pipeline feeds each command's output into the next command.
            foreach (var command in Commands)
            {
                var output = command.IsScript ? RunScript(command.CommandText) : RunCmdlet(command);
                foreach (var o in output) results.Add(new PSObject(o));
            }
            return results;
        }

        List<object> RunCmdlet(Command command)
        {
            var entry = runspace.RunspaceConfiguration.Cmdlets.FirstOrDefault(c => c.Name.Equals(command.CommandText, StringComparison.OrdinalIgnoreCase));
            if (entry == null) return RunScript(Invocation(command));
            var cmdlet = (Cmdlet)Activator.CreateInstance(entry.ImplementingType);
            Bind(cmdlet, command.Parameters);
            if (cmdlet is PSCmdlet ps) ps.Host = runspace.Host;
            cmdlet.Run();
            return cmdlet.Output;
        }

        static void Bind(Cmdlet cmdlet, CommandParameterCollection arguments)
        {
            var parameters = cmdlet.GetType().GetProperties()
                .Select(p => new { Property = p, Attribute = p.GetCustomAttribute<ParameterAttribute>() })
                .Where(p => p.Attribute != null).ToList();
            var bound = new Dictionary<PropertyInfo, object>();
            var positional = new Queue<object>();

            foreach (var argument in arguments)
            {
                if (argument.Name == null) { positional.Enqueue(argument.Value); continue; }
                var match = parameters.FirstOrDefault(p => p.Property.Name.Equals(argument.Name, StringComparison.OrdinalIgnoreCase));
                if (match == null)
                    throw new ArgumentException(string.Format("A parameter cannot be found that matches parameter name '{0}'.", argument.Name));
                bound[match.Property] = argument.Value;
            }
            foreach (var p in parameters.Where(p => p.Attribute.Position != int.MinValue).OrderBy(p => p.Attribute.Position))
            {
                if (positional.Count == 0) break;
                if (!bound.ContainsKey(p.Property)) bound[p.Property] = positional.Dequeue();
            }
            if (positional.Count > 0)
                throw new ArgumentException(string.Format("A positional parameter cannot be found that accepts argument '{0}'.", positional.Peek()));

            var missing = parameters.Where(p => p.Attribute.Mandatory && !bound.ContainsKey(p.Property)).Select(p => p.Property.Name).ToList();
            if (missing.Count > 0)
                throw new ArgumentException("Cannot process command because of one or more missing mandatory parameters: " + string.Join(" ", missing) + ".");

            foreach (var pair in bound)
            {
                if (pair.Key.GetCustomAttribute<ValidateNotNullOrEmptyAttribute>() != null && string.IsNullOrEmpty(Convert.ToString(pair.Value)))
                    throw new ArgumentException(string.Format("Cannot validate argument on parameter '{0}'. The argument is null or empty. Provide an argument that is not null or empty, and then try the command again.", pair.Key.Name));
                // Only Convert.ChangeType converts values here, which accepts fewer conversions
                // than PowerShell's parameter binding.
                pair.Key.SetValue(cmdlet, pair.Value == null ? null : Convert.ChangeType(pair.Value, pair.Key.PropertyType));
            }
        }

        /// <summary>A script file or other command for pwsh: its name and values go base64-encoded, so none of their
        /// characters is read as script.</summary>
        static string Invocation(Command command)
        {
            string Literal(object value) => "(Decode '" + Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToString(value))) + "')";
            var script = new StringBuilder("function Decode($s) { [Text.Encoding]::UTF8.GetString([Convert]::FromBase64String($s)) }\n& " + Literal(command.CommandText));
            foreach (var parameter in command.Parameters)
                script.Append(parameter.Name == null ? " " + Literal(parameter.Value) : " -" + parameter.Name + ":" + Literal(parameter.Value));
            return script.ToString();
        }

        List<object> RunScript(string script)
        {
            var start = new ProcessStartInfo("pwsh", "-NoProfile -NonInteractive -OutputFormat Text -EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes(script)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["NO_COLOR"] = "1";
            var output = new List<object>();
            using (var process = Process.Start(start))
            {
                var errors = process.StandardError.ReadToEndAsync();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    // Each line pwsh prints is echoed to the host and returned as a string,
                    // whereas PowerShell's Invoke returns the objects themselves without writing
                    // them to the host.
                    runspace.Host.UI.WriteLine(line);
                    output.Add(line);
                }
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException(errors.Result.Trim());
            }
            return output;
        }
    }

    public class Command
    {
        public Command(string command) : this(command, false) { }
        public Command(string command, bool isScript) { CommandText = command; IsScript = isScript; }
        public string CommandText { get; }
        public bool IsScript { get; }
        public CommandParameterCollection Parameters { get; } = new CommandParameterCollection();
    }

    public class CommandCollection : Collection<Command>
    {
        public void AddScript(string scriptContents) { Add(new Command(scriptContents, true)); }
    }

    public class CommandParameter
    {
        public CommandParameter(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class CommandParameterCollection : Collection<CommandParameter>
    {
        public void Add(string name, object value) { Add(new CommandParameter(name, value)); }
    }
}
