using System.IO;
using Xunit;

namespace PELLATOR.Tests
{
    public class ScriptRunnerTests
    {
        static readonly string Program = Programs.Path("PELLATOR.ScriptRunner", "PELLATOR.ScriptRunner.exe");

        [Fact]
        public void RunsTheNamedScriptBesideItWithTheArguments()
        {
            var folder = Path.GetDirectoryName(Program);
            var output = Path.Combine(Path.GetTempPath(), "pellator-script-output.txt");
            File.WriteAllText(Path.Combine(folder, "write-args.ps1"), "Param($first, $second)\nSet-Content -Path '" + output + "' -Value \"$first|$second\"\n");
            File.WriteAllText(Path.Combine(folder, "fail.ps1"), "throw 'boom'\n");

            Programs.Run(Program, "write-args one two", Path.GetTempPath(), out var exitCode);
            Assert.Equal(0, exitCode);
            Assert.Equal("one|two", File.ReadAllText(output).Trim());
            Programs.Run(Program, "write-args.ps1 three four", Path.GetTempPath(), out exitCode);
            Assert.Equal("three|four", File.ReadAllText(output).Trim());

            Assert.Contains("boom", Programs.Run(Program, "fail", Path.GetTempPath(), out exitCode));
            Assert.NotEqual(0, exitCode);
        }

        [Fact]
        public void RunsFromAFolderWithASpaceAndKeepsAnArgumentWithASpaceWhole()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pellator script runner");
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(Program)))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            var output = Path.Combine(folder, "output.txt");
            File.WriteAllText(Path.Combine(folder, "write-args.ps1"), "Param($first, $second)\nSet-Content -Path '" + output + "' -Value \"$first|$second\"\n");

            Programs.Run(Path.Combine(folder, "PELLATOR.ScriptRunner.exe"), "write-args \"one two\" three", Path.GetTempPath(), out var exitCode);
            Assert.Equal(0, exitCode);
            Assert.Equal("one two|three", File.ReadAllText(output).Trim());
        }

        [Fact]
        public void WithoutAScriptItStops()
        {
            Assert.Contains("System.ArgumentException: No script to run.", Programs.Run(Program, "", Path.GetTempPath(), out var exitCode));
            Assert.NotEqual(0, exitCode);
        }
    }
}
