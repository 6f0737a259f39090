/*
 * Starts the built DrareLio.exe under mono as a child process and reads its standard output. It
 * checks that both "/?" and a parameter set that was never saved print the usage text and exit
 * with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DrareLio.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs the built program as a user would, with the display that CI starts.
        /// </summary>
        internal static Process startProgram(string arguments)
        {
            // tests/DrareLio.Tests/bin/CONFIG/net48 -> src/bin/CONFIG/net48
            DirectoryInfo outDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            string configuration = outDir.Parent.Name;
            // From net48, the five parents are CONFIG, bin, DrareLio.Tests, tests and then the
            // repository root.
            string root = outDir.Parent.Parent.Parent.Parent.Parent.FullName;
            string exeDir = Path.Combine(root, "src", "bin", configuration, "net48");
            ProcessStartInfo info = new ProcessStartInfo("mono", "DrareLio.exe " + arguments);
            info.WorkingDirectory = exeDir;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = System.Text.Encoding.UTF8;
            return Process.Start(info);
        }

        [Theory]
        [InlineData("/?")]
        [InlineData("/pset never-saved-set /Q a.pdf")]
        public void helpIsPrintedAndTheProgramEnds(string arguments)
        {
            using (Process process = startProgram(arguments))
            {
                // The output is read to its end before waiting, so the child cannot block on a
                // full output pipe while the test waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                // The test waits at most 60 seconds for the program to exit.
                Assert.True(process.WaitForExit(60000));
                Assert.Contains("使い方：", output);
                Assert.Contains("DrareLio.exe [/pset ショートカット名] [/Q] [/O] ファイルパス", output);
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
