// Stand-in for Windows PowerShell 5.1 (System.Management.Automation): the cmdlet API that the project's cmdlets use.
using System;
using System.Collections.Generic;
using System.Management.Automation.Host;

namespace System.Management.Automation
{
    /// <summary>
    /// The constructor here ignores both names, unlike PowerShell's attribute, which keeps them as
    /// VerbName and NounName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CmdletAttribute : Attribute
    {
        /// <summary>The cmdlet's name; a host registers it under that name.</summary>
        public CmdletAttribute(string verbName, string nounName) { }
    }

    public static class VerbsCommon
    {
        public const string New = "New";
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ParameterAttribute : Attribute
    {
        public int Position { get; set; } = int.MinValue;
        public bool Mandatory { get; set; }
    }

    /// <summary>
    /// This attribute is empty and Pipeline.Bind makes the check itself, whereas PowerShell's
    /// attribute validates the argument on its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValidateNotNullOrEmptyAttribute : Attribute
    {
    }

    public abstract class Cmdlet
    {
        internal List<object> Output = new List<object>();

        public void WriteObject(object sendToPipeline) { Output.Add(sendToPipeline); }

        protected virtual void ProcessRecord() { }

        internal void Run() { ProcessRecord(); }
    }

    public abstract class PSCmdlet : Cmdlet
    {
        public PSHost Host { get; internal set; }
    }

    public class PSObject
    {
        public PSObject(object obj) { BaseObject = obj; }
        public object BaseObject { get; }
    }

    public class ErrorRecord
    {
        public ErrorRecord(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class PSSnapInException : Exception
    {
        public PSSnapInException(string message) : base(message) { ErrorRecord = new ErrorRecord(new ArgumentException(message)); }
        public ErrorRecord ErrorRecord { get; }
    }
}

namespace System.Management.Automation.Host
{
    public abstract class PSHost
    {
        public abstract PSHostUserInterface UI { get; }
    }

    public abstract class PSHostUserInterface
    {
        public abstract void WriteLine(string value);
        public abstract void WriteLine(ConsoleColor foregroundColor, ConsoleColor backgroundColor, string value);
        public abstract void WriteErrorLine(string value);
    }
}
