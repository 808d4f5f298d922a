/*
 * Registers and parses command-line options, answers help, version and values requests, then
 * builds papers from one HTML template. Each paper gets its own TemplateProcessor, keyed by a
 * numeric ID. In single mode that ID is the -single value. Otherwise the IDs run from startId up
 * to, but not including, startId plus paperCount. After each paper, the paper's ID string and its
 * numeric ID are printed tab-separated, even when processing failed.
 */
using System;
using System.IO;
using Utilities.Build;
using Utilities.CommandLine;
using Utilities.Extensions;

namespace Utilities.Courses
{
    internal class Program
    {
        private const string OPT_PAPER_COUNT = "paperCount";
        private const string OPT_ID_QUESTION_COUNT = "idQuestionCount";
        private const string OPT_ID_START_ID = "startId";
        private const string OPT_LIBRARY = "library";
        private const string OPT_SINGLE = "single";
        private const string OPT_PROOF = "proof";
        private const string OPT_NO_ATTRIB = "noAttrib";
        private const string OPT_HTML_FOLDER = "htmlFolder";
        private const string OPT_ANSWER_FOLDER = "answerFolder";
        private const string OPT_DEBUG = "debug";
        private const string OPT_HELP = "help";
        private const string OPT_VERSION = "version";
        private const string OPT_VALUES = "values";

        /// <summary>
        /// Shared by AddOptions, which fills it, and Main, which parses and reads it, so AddOptions
        /// has to run first.
        /// </summary>
        public static OptionManager options = new OptionManager();

        private static void Main(string[] args)
        {
            AddOptions();

            if (!options.Parse(args))
            {
                options.Usage();
                return;
            }

            // Help, version and values are checked in this order, and only the first one set takes
            // effect before exiting.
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

            // This is parsed before the template argument is checked, so a non-numeric or negative
            // count throws even in single mode, where the count is otherwise unused.
            var paperCount = uint.Parse(options[OPT_PAPER_COUNT]);

            // check for file argument
            if (options.NumberOfArguments != 1)
            {
                Console.WriteLine("{0} version {1}", options.ProgName, BuildDate.DateVersion);
                Console.WriteLine("A single template HTML file required.");
                options.Usage();
                return;
            }

            var templateFile = options.GetArgument(0);
            if (!File.Exists(templateFile))
            {
                Console.WriteLine("Template file {0} not found.", templateFile);
                options.Usage();
                return;
            }

            var isProof = options.IsFlagOptionSet(OPT_PROOF);

            var suppressAttribution = options.IsFlagOptionSet(OPT_NO_ATTRIB);

            // is -single set?
            if (!string.IsNullOrWhiteSpace(options[OPT_SINGLE]))
            {
                var id = uint.Parse(options[OPT_SINGLE]);
                // The ID-question count defaults to "0", which makes TemplateProcessor use the
                // eight-digit decimal ID instead of the lettered one.
                var idQuestionCount = uint.Parse(options[OPT_ID_QUESTION_COUNT]);
                var tempProc = new TemplateProcessor(id, options[OPT_LIBRARY], isProof, suppressAttribution, idQuestionCount, options[OPT_HTML_FOLDER], options[OPT_ANSWER_FOLDER]);
                ProcessTemplate(templateFile, tempProc);
                Console.WriteLine("{0}\t{1}", tempProc.PaperId, id);
            }
            else
            {
                var startId = uint.Parse(options[OPT_ID_START_ID]);
                // endId is exclusive: startId 10 with paperCount 3 gives papers 10, 11 and 12. In
                // C#'s default unchecked context, a sum that overflows wraps below startId, and
                // the loop then runs zero times.
                var endId = startId + paperCount;

                for (uint i = startId; i < endId; ++i)
                {
                    // Parsed again on each pass, always to the same value.
                    var idQuestionCount = uint.Parse(options[OPT_ID_QUESTION_COUNT]);
                    var tempProc = new TemplateProcessor(i, options[OPT_LIBRARY], isProof, suppressAttribution, idQuestionCount, options[OPT_HTML_FOLDER], options[OPT_ANSWER_FOLDER]);
                    ProcessTemplate(templateFile, tempProc);
                    Console.WriteLine("{0}\t{1}", tempProc.PaperId, i);
                }
            }
        }

        /// <summary>
        /// Every exception is caught and reported with the same message, whatever its cause, so the
        /// batch loop goes on to the next ID.
        /// </summary>
        private static void ProcessTemplate(string templateFile, TemplateProcessor tempProc)
        {
            try
            {
                tempProc.ProcessTemplateHTML(templateFile);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Template file " + templateFile + " is not well-formed.");
                Console.WriteLine("Exception raised: " + ex.Message);
            }
        }

        /// <summary>
        /// Each AddValue call takes a name, a description, a default value text and a label for the
        /// value's kind; all defaults are strings parsed later by Main.
        /// </summary>
        public static void AddOptions()
        {
            options.UsageString = "[options] htmlTemplate";

            options.AddValue(OPT_PAPER_COUNT, "count of papers to do", "1", "int");
            options.AddValue(OPT_ID_START_ID, "start ID", "0", "int");
            options.AddValue(OPT_LIBRARY, "library methods", "", "dll");
            options.AddValue(OPT_SINGLE, "generate a single script", "", "id");
            options.AddFlag(OPT_PROOF, "generate proof versions");
            options.AddProtectedValue(OPT_ID_QUESTION_COUNT, "count of ID questions", "0", "int");
            options.AddFlag(OPT_NO_ATTRIB, "suppress attribution");
            options.AddValue(OPT_HTML_FOLDER, "output HTML to this folder", ".", "folder");
            options.AddValue(OPT_ANSWER_FOLDER, "output answers to this folder", ".", "folder");


            options.AddFlag(OPT_HELP, "print this option summary");
            options.AddFlag(OPT_VERSION, "print the version");
            options.AddFlag(OPT_VALUES, "print the current values of options");
            options.AddProtectedFlag(OPT_DEBUG, "print out debugging information");
        }
    }
}
