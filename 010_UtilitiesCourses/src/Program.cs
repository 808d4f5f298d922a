/*
 * Parses the command line, sorts the input files that exist into C# source and HTML lists by
 * extension, and passes both lists with the quiz settings to the QTI 1.2 or 2.1 processor named by
 * an option. AddOptions must register every option on the shared static OptionManager before Parse
 * runs, because Parse, Usage and the indexed lookups all read that same instance. The help and
 * version flags end the run before any file is touched.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Qti21 = Utilities.Courses.Qti21;

using Utilities.CommandLine;
using Utilities.Build;

namespace Utilities.Courses
{
    public class QtiGen
    {
        private const string OPT_QUIZ_ID = "id";
        private const string OPT_QUIZ_NAME = "name";
        private const string OPT_VARIANT_COUNT = "variants";
        private const string OPT_QTI_VERSION = "qtiVersion";
        private const string OPT_REFERENCE = "reference";
        private const string OPT_HELP = "help";
        private const string OPT_VERSION = "version";

        /// <summary>
        /// Shared by AddOptions, which fills it, and Main, which parses and reads it.
        /// </summary>
        public static OptionManager options = new OptionManager();

        static void Main(string[] args)
        {
            AddOptions();
            // On a parse failure the usage text is printed and nothing is generated.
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

            string quizId = options[OPT_QUIZ_ID];
            if (string.IsNullOrWhiteSpace(quizId))
            {
                Console.WriteLine("A valid quiz id is required");
                options.Usage();
                return;
            }
            string quizName = options[OPT_QUIZ_NAME];
            // An empty or blank name falls back to the id, so passing only id quiz7 gives the
            // title quiz7.
            if (string.IsNullOrWhiteSpace(quizName))
            {
                quizName = quizId;
            }
            // A value that is not an integer makes int.Parse throw FormatException, which nothing
            // here catches.
            int qVariants = int.Parse(options[OPT_VARIANT_COUNT]);
            // Empty pieces are dropped, so "a.dll::b.dll:" gives two references and an empty value
            // gives an empty array.
            string[] refs = options[OPT_REFERENCE].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            var cs = new List<string>();
            var html = new List<string>();

            // Missing files are reported and skipped. Existing files with any extension other than
            // .cs or .html are skipped without a message. The extension is lowercased, so "Q1.CS"
            // counts as C#.
            for (var i = 0; i < options.Arguments.Length; i += 1)
            {
                string fileName = options.Arguments[i];

                if (!System.IO.File.Exists(fileName))
                {
                    Console.WriteLine(fileName + " does not exist.");
                    continue;
                }

                switch (Path.GetExtension(fileName).ToLower())
                {
                    case ".cs":
                        cs.Add(fileName);
                        break;
                    case ".html":
                        html.Add(fileName);
                        break;
                }
            }

            var qtiVersion = options[OPT_QTI_VERSION];
            // The version must match the text exactly. A value such as "2.0" reaches the default
            // branch, and no output is produced.
            switch (qtiVersion)
            {
                case "1.2":
                    Qti12.Processor.CreateQti(html, cs, refs, qVariants, quizName, quizId);
                    break;
                case "2.1":
                    Qti21.Processor.CreateQti(html, cs, refs, qVariants, quizName, quizId);
                    break;
                default:
                    Console.WriteLine("Unsupported QTI version " + qtiVersion);
                    break;
            }
        }

        private static void AddOptions()
        {
            options.UsageString = "[options] file1 file2 ...";
            options.AddFlag(OPT_HELP, "print this option summary");
            options.AddFlag(OPT_VERSION, "print the version");
            options.AddValue(OPT_QUIZ_ID, "specify a quiz id", "qti-quiz", OPT_QUIZ_ID);
            options.AddValue(OPT_QUIZ_NAME, "specify a quiz name", "", OPT_QUIZ_NAME);
            options.AddValue(OPT_VARIANT_COUNT, "specify number of question variants", "10", "count");
            options.AddValue(OPT_QTI_VERSION, "specify QTI version", "1.2", OPT_VERSION);
            options.AddValue(OPT_REFERENCE, "colon-separated assembly references", "", "list");
        }
    }
}
