/*
 * Helpers the tests share for locating the repository, making scratch folders and running the
 * built programs. Root is found once from the test assembly's location, and Example, Exe and
 * Reference build paths under it. Program hands an exe path to Run, which starts mono and collects
 * everything the program printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Utilities.Tests
{
    /// <summary>Runs the built programs under Mono in temporary folders.</summary>
    static class Tool
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            // CodeBase, not Location: the runner may run a shadow copy
            var dir = Path.GetDirectoryName(new Uri(typeof(Tool).Assembly.CodeBase).LocalPath);
            // Walks up one folder at a time until one holds Utilities.slnx; past the file-system
            // root GetDirectoryName returns null, so if no folder holds it the loop ends in an
            // exception.
            while (!File.Exists(Path.Combine(dir, "Utilities.slnx")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static string Example(params string[] parts) => Path.Combine(new[] { Root, "examples" }.Concat(parts).ToArray());

        /// <summary>
        /// Programs are taken from their Debug build output, so they must be built in that
        /// configuration first.
        /// </summary>
        public static string Exe(string part) => Path.Combine(Root, part, "bin", "Debug", part + ".exe");

        /// <summary>The mcs option that references a built library part.</summary>
        public static string Reference(string part) => "-r:" + Path.Combine(Root, part, "bin", "Debug", part + ".dll");

        public static string TempDir()
        {
            // A new GUID in N form, which has no dashes, keeps tests from sharing folders; Tool
            // does not delete these folders.
            var dir = Path.Combine(Path.GetTempPath(), "utilities-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Process Start(string workDir, string file, params string[] args)
        {
            // Each argument is wrapped in double quotes so that a path with spaces stays one
            // argument.
            var info = new ProcessStartInfo(file, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            return Process.Start(info);
        }

        /// <summary>Runs a program to its end and returns what it printed.</summary>
        public static string Run(string workDir, string file, params string[] args)
        {
            using (var process = Start(workDir, file, args))
            {
                // Standard error is read in the background while standard output is read here, so
                // a child that fills the error pipe cannot stall for lack of a reader.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The exit code is not checked, and standard output comes first, followed by
                // standard error.
                return output + error.Result;
            }
        }

        /// <summary>Runs one of the numbered programs.</summary>
        public static string Program(string workDir, string part, params string[] args) =>
            Run(workDir, "mono", new[] { Exe(part) }.Concat(args).ToArray());

        public static void CopyFolder(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // The relative path is whatever follows from and one separator, so from must not
                // end in a separator; File.Copy without overwrite throws if the target already
                // exists.
                var target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// A copy of examples in a temporary folder, with the
        /// example plug-in compiled to hello/hello.DLL.
        /// </summary>
        public static readonly Lazy<string> Courses = new Lazy<string>(() =>
        {
            var root = TempDir();
            CopyFolder(Example(), Path.Combine(root, "examples"));
            var courses = Path.Combine(root, "examples", "courses");
            // mcs runs in the courses folder, so the hello paths are relative to it.
            Run(courses, "mcs", "-target:library", "-r:System.Web", Reference("001_UtilitiesCourses"), Reference("012_UtilitiesCourses"),
                "-out:hello/hello.DLL", "hello/hello.cs");
            return root;
        });
    }
}
