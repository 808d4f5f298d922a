/*
 * Command-line tool that loads a tab-separated patch file into per-file tables of numbered value
 * pairs. It then rewrites each named answer file from the answers folder into the output folder,
 * swapping in patched pairs by line number. AddOptions must fill the shared option manager before
 * Main parses the arguments. The help, version and values flags each stop the run before any file
 * work.
 */
using System;
using System.Linq;
using Utilities.Build;
using Utilities.CommandLine;
using Utilities.Courses;

namespace Utilities.Courses
{
    class McqPatch
    {
        // Command line options.
        readonly private static string OPT_ANSWERS_FOLDER = "answers";
        readonly private static string OPT_OUTPUT_FOLDER = "output";
        readonly private static string OPT_DEBUG = "debug";
        readonly private static string OPT_HELP = "help";
        readonly private static string OPT_VERSION = "version";
        readonly private static string OPT_VALUES = "values";

        /// <summary>
        /// Shared between AddOptions, which registers the options, and Main, which parses them and
        /// reads their values.
        /// </summary>
        public static OptionManager options = new OptionManager();

        static void Main(string[] args)
        {
            // Setup options.
            AddOptions();
            // A failed parse prints usage and ends the run, so no file is touched.
            if (!options.Parse(args))
            {
                options.Usage();
                return;
            }

            if (options.IsFlagOptionSet(OPT_HELP))
            {
                options.Usage();
                return;
            }

            if (options.IsFlagOptionSet(OPT_VERSION))
            {
                Console.WriteLine("{0} version {1}", options.ProgName, BuildDate.DateVersion);
                return;
            }

            if (options.IsFlagOptionSet(OPT_VALUES))
            {
                options.Values();
                return;
            }

            // Get patch file name.
            if (options.NumberOfArguments != 1)
            {
                Console.WriteLine("A single patch file required.");
                options.Usage();
                return;
            }

            string patchFile = options.GetArgument(0);
            // These lookups fall back to the defaults set in AddOptions: "_patched" for output and
            // "." for answers. The @ before these names later is only an identifier escape and
            // does not change the path.
            string outputFolder = options[OPT_OUTPUT_FOLDER];
            string answerMainFolderPath = options[OPT_ANSWERS_FOLDER];

            // Ensure that file exists.
            if (!System.IO.File.Exists(patchFile))
            {
                Console.WriteLine("Patch file " + patchFile + " cannot be found.");
                return;
            }

            // Ensure that input folder exists.
            if (!System.IO.Directory.Exists(@answerMainFolderPath))
            {
                Console.WriteLine("Answers folder " + answerMainFolderPath + " does not exist.");
                return;
            }

            // Ensure that output folder exists. If not, create it.
            if (!System.IO.Directory.Exists(@outputFolder))
            {
                // The output folder is created on demand, but a missing answers folder ends the
                // run above.
                System.IO.Directory.CreateDirectory(@outputFolder);
            }

            // Load patch file.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, string[]>> patches = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, string[]>>();
            using (System.IO.StreamReader reader = new System.IO.StreamReader(patchFile))
            {
                // Entries gather here until a file-name line claims them, so each file's entries
                // must come before its name. Entries after the last name line are never stored.
                System.Collections.Generic.Dictionary<int, string[]> currentPatch = new System.Collections.Generic.Dictionary<int, string[]>();
                while (reader.Peek() >= 0)
                {
                    // RemoveEmptyEntries collapses consecutive tabs, so empty fields are not
                    // counted toward the 3 or 2 fields checked below.
                    string[] line = reader.ReadLine().Split(new char[] { '\t' },
                               StringSplitOptions.RemoveEmptyEntries);
                    
                    // Read an element line.
                    if (line.Length == 3)
                    {
                        // A non-numeric first field makes int.Parse throw, and a repeated number
                        // within one group makes Add throw. Both end the run.
                        currentPatch.Add(int.Parse(line[0]), new string[] { line[1], line[2]});
                    }
                    // Read in a new file.
                    else if (line.Length == 2)
                    {
                        string currentFile = line[0];
                        // A two-field line names the file; its second field is ignored. A repeated
                        // file name makes Add throw.
                        patches.Add(currentFile, currentPatch);
                        // A fresh table is started so the next file does not share the entries
                        // just assigned.
                        currentPatch = new System.Collections.Generic.Dictionary<int, string[]>();
                    }

                }
            }

            // Read in and patch each file.
            foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.Dictionary<int, string[]>> e in patches)
            {
                string currentFile = e.Key;
                System.Collections.Generic.Dictionary<int, string[]> currentPatch = e.Value;
                // ChangeExtension forces a .txt name, so "q1.csv" and "q1" both map to "q1.txt" in
                // the answers and output folders.
                string filePath = System.IO.Path.Combine(answerMainFolderPath, System.IO.Path.ChangeExtension(currentFile, "txt"));
                string outFilePath = System.IO.Path.Combine(outputFolder, System.IO.Path.ChangeExtension(currentFile, "txt"));
                // Patched files that are missing from the answers folder are skipped without any
                // message.
                if (System.IO.File.Exists(filePath))
                {
                    // Open files
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath))
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(outFilePath))
                    {
                        while (reader.Peek() >= 0)
                        {
                            string[] line = reader.ReadLine().Split(new char[] { '\t' },
                                StringSplitOptions.RemoveEmptyEntries);

                            if (line.Length == 3)
                            {
                                int lineNumber = int.Parse(line[0]);
                                // Unpatched lines keep their own two values. They are rewritten
                                // with single tabs, so any doubled tabs from the input are
                                // dropped.
                                string [] values = new System.ArraySegment<string>(line, 1, 2).ToArray();
                                if (currentPatch.ContainsKey(lineNumber))
                                {
                                    values = currentPatch[lineNumber];
                                }
                                // Output tab delimited values.
                                writer.WriteLine($"{lineNumber}\t{values[0]}\t{values[1]}");
                            }
                            else
                            {
                                // Lines that do not split into exactly 3 fields are reported once
                                // per line and left out of the output file.
                                Console.WriteLine("Some lines in " + filePath + " do not have 3 entries.");
                            }
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers every option Main reads. The debug flag is registered here but not checked in
        /// Main.
        /// </summary>
        static public void AddOptions()
        {

            options.UsageString = "[options] patchFile";
            options.AddValue(OPT_ANSWERS_FOLDER, "specify answers folder",
                             ".", "folder");
            options.AddValue(OPT_OUTPUT_FOLDER, "specify output folder",
                             "_patched", "folder");
            options.AddFlag(OPT_HELP, "print this option summary");
            options.AddFlag(OPT_VERSION, "print the version");
            options.AddFlag(OPT_VALUES, "print the current values of options");
            options.AddProtectedFlag(OPT_DEBUG, "print out debugging information");
        }        

    }
}
