/*
 * A PowerShell host whose user interface throws away the text written through WriteLine and
 * WriteErrorLine, so a runspace given this host shows none of it.
 */
using System;
using System.Management.Automation.Host;

namespace PELLATOR.ScriptRunner {
    /// <summary>
    /// PowerShell host that discards all that is written to it.
    /// </summary>
    class SilentHost : PSHost {
        /// <summary>
        /// The same interface instance is returned by every read of UI.
        /// </summary>
        readonly PSHostUserInterface ui = new SilentUserInterface();

        public override PSHostUserInterface UI {
            get { return ui; }
        }

        class SilentUserInterface : PSHostUserInterface {
            public override void WriteLine(string value) { }
            public override void WriteLine(ConsoleColor foregroundColor, ConsoleColor backgroundColor, string value) { }
            public override void WriteErrorLine(string value) { }
        }
    }
}
