/*
 * Checks SceneryFile.CompileBgl. One test runs the real compiler beside the test assembly on a
 * single Marker element and checks both the saved XML and the returned output. The other swaps in
 * a shell script that floods standard error, and requires the call to come back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Xunit;

namespace Tests
{
    public class CompileBglTests
    {
        /// <summary>
        /// The compiler is looked up in the folder the test assembly was loaded from.
        /// </summary>
        static readonly string compiler = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CompileBglTests).Assembly.CodeBase).LocalPath), "BglComp.exe");

        [Fact]
        public void SavesTheXmlAndReturnsTheCompilersOutput()
        {
            string folder = Files.NewFolder() + Path.DirectorySeparatorChar;

            string output = new SceneryFile().CompileBgl(compiler, folder, "<Marker lat=\"47.5\" lon=\"-122.3\" alt=\"0.0M\" type=\"OUTER\" heading=\"0\" ident=\"OM\"/>", "a/b");

            Assert.StartsWith("WelnoVex Scenery Design Engine Compiling", output);
            Assert.Contains("  Marker lat=\"47.5\" lon=\"-122.3\"", output);
            Assert.Contains("1 element(s) read", output);
            // The expected name a_b.xml shows the "/" in the name argument replaced by "_".
            string saved = File.ReadAllText(folder + "a_b.xml");
            Assert.Contains("<FSData version=\"9.0\"", saved);
            Assert.Contains("   <Marker lat=\"47.5\"", saved);
        }

        [Fact]
        public async Task ReturnsWhenTheCompilerWritesMoreErrorsThanAPipeHolds()
        {
            string folder = Files.NewFolder() + Path.DirectorySeparatorChar;
            string noisy = folder + "noisy.sh";
            // The script writes 300000 bytes to standard error, more than a pipe buffer holds,
            // before it prints to standard output. If that stream is not drained while the process
            // runs, the script blocks and the call does not return.
            File.WriteAllText(noisy, "#!/bin/sh\nyes 'error: element not valid' | head -c 300000 >&2\necho compiled\n");
            Process.Start("chmod", "+x " + noisy).WaitForExit();

            Task<string> compiling = Task.Run(() => new SceneryFile().CompileBgl(noisy, folder, "<Marker lat=\"47.5\" lon=\"-122.3\" alt=\"0.0M\" type=\"OUTER\" heading=\"0\" ident=\"OM\"/>", "m"));

            // This passes only if compiling finishes before the 30-second delay task.
            Assert.Same(compiling, await Task.WhenAny(compiling, Task.Delay(30000)));
            string output = await compiling;
            Assert.Contains("compiled", output);
            Assert.Contains("error: element not valid", output);
        }
    }
}
