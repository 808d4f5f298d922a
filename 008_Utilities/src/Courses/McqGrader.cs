/*
 * Command-line grader that scores a file of fixed-width student answer lines against answer-key
 * files, one key per exam version. Main registers options, handles the help, version and values
 * flags, requires exactly one argument, and then calls ProcessAnswersFile. For each non-blank
 * line, DoStudentScript parses the fields, records the version id in the three shared sets, loads
 * the matching key and scores the sheet. Each sheet is then printed to the console, added to the
 * log and CSV builders, and saved as a detail file. After the loop, the .csv and .log files are
 * written next to the input and any duplicate or checksum-failing versions are reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Utilities.CommandLine;

using static System.Console;
using Utilities.Build;
using Utilities.Extensions;

namespace Utilities.Courses
{
    /// <summary>
    /// class to encapsulate mcq grading
    /// </summary>
    class McqGrader
    {
        /// <summary>
        /// answers folder
        /// </summary>
        private const string OPT_ANSWERS_FOLDER = "answers";

        /// <summary>
        /// Results Folder
        /// </summary>
        private const string OPT_RESULTS_FOLDER = "results";

        /// <summary>
        /// When set, SaveDetails also writes each expected answer and a congratulation for each
        /// correct one.
        /// </summary>
        private const string OPT_INCLUDE_FEEDBACK = "feedback";

        /// <summary>
        /// DEBUG
        /// </summary>
        private const string OPT_DEBUG = "debug";

        /// <summary>
        /// HELP
        /// </summary>
        private const string OPT_HELP = "help";

        /// <summary>
        /// VERSION
        /// </summary>
        private const string OPT_VERSION = "version";

        /// <summary>
        /// VALUES
        /// </summary>
        private const string OPT_VALUES = "values";

        /// <summary>
        /// answer sheets
        /// </summary>
        private readonly List<AnswerSheetProxy> answerSheets = new List<AnswerSheetProxy>();

        /// <summary>
        /// version ids that appear at least once in the answer sheets
        /// </summary>
        private readonly HashSet<String> usedVersions = new HashSet<string>();

        /// <summary>
        ///  version ids that appear at least twice in the answer sheets
        /// </summary>
        private readonly HashSet<String> duplicateVersions = new HashSet<string>();

        /// <summary>
        /// version ids that do not pass the version checksum
        /// </summary>
        private readonly HashSet<String> versionsFailingChecksum = new HashSet<string>();

        /// <summary>
        /// Main entry function
        /// </summary>
        /// <param name="args"></param>
        private static void Main(string[] args)
        {
            // The static options object must know every option name before Parse sees the
            // arguments.
            AddOptions();

            //
            // Parse the command line. If something goes wrong, print the usage summary
            //
            if (!options.Parse(args))
            {
                options.Usage();
                return;
            }

            //
            // If HELP requested, just show usage summary
            //
            if (options.IsFlagOptionSet(OPT_HELP))
            {
                // Help, version and values are checked before the argument count, so they work
                // without an answer file.
                options.Usage();
                return;
            }

            //
            // if VERSION requested, just show the version string
            //
            if (options.IsFlagOptionSet(OPT_VERSION))
            {
                WriteLine("{0} version {1}", options.ProgName, BuildDate.DateVersion);
                return;
            }

            //
            // List the option values
            //
            if (options.IsFlagOptionSet(OPT_VALUES))
            {
                options.Values();
                return;
            }

            //
            // Only one argument is supplied. It is the source file to be parsed
            //
            if (options.NumberOfArguments != 1)
            {
                WriteLine("A single answer file required.");
                options.Usage();
                return;
            }

            // Exactly one argument is guaranteed here by the check above.
            var answersFile = options.GetArgument(0);
            var mg = new McqGrader();
            mg.ProcessAnswersFile(answersFile);
        }

        public void ProcessAnswersFile(string answersFile)
        {
            var sbCsv = new StringBuilder();
            var sbLog = new StringBuilder();
            // Nothing here catches an exception, so a missing or unreadable input file ends the
            // run before any result file is written.
            using (var sr = new StreamReader(answersFile))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    // The instance sets are passed in and keep filling across all lines, so
                    // duplicates are found across the whole file.
                    var asp= DoStudentScript(usedVersions, duplicateVersions, versionsFailingChecksum, line);

                    answerSheets.Add(asp);
                    asp.PrintSummary();
                    asp.PrintSummary(sbLog);
                    asp.Print(sbCsv);
                    // The results folder defaults to "_results" and the feedback flag decides
                    // whether expected answers are included.
                    asp.SaveDetails(options[OPT_RESULTS_FOLDER], options.IsFlagOptionSet(OPT_INCLUDE_FEEDBACK));
                }
            }

            //
            // create the results files
            //
            File.WriteAllText(Path.ChangeExtension(answersFile, "csv"), sbCsv.ToString());
            // The output names come from the input name; "exam.dat" gives "exam.csv" and
            // "exam.log", and existing files are overwritten.
            File.WriteAllText(Path.ChangeExtension(answersFile, "log"), sbLog.ToString());

            // The sets list each duplicated or failing version once, however many sheets used it.
            if (duplicateVersions.Count > 0)
            {
                WriteLine("*** Duplicate versions exist. Please check:");
                foreach (var v in duplicateVersions) WriteLine("\t{0}", v);
            }

            if (versionsFailingChecksum.Count > 0)
            {
                WriteLine("*** Some versions fail the checksum. Please check:");
                foreach (var v in versionsFailingChecksum) WriteLine("\t{0}", v);
            }
        }
    
        /// <summary>
        /// Builds one AnswerSheetProxy from a raw line. It fills the shared version sets as a side
        /// effect and scores the sheet only when an answer key named after the version exists.
        /// </summary>
        private AnswerSheetProxy DoStudentScript(HashSet<string> usedVersions, HashSet<string> duplicateVersions, HashSet<string> versionsFailingChecksum, string line)
        {
            AnswerSheetProxy ret;

            #region populate information about student - input answer file format
            // '123456 '
            // '123 4567 8901234 EJ'
            // '123     4567890123'
            // '456789012345678901234567890123456789012345678901234567890123456789012'
            //          1         2         3         4         5         6         7

            line = line.PadRight(45);
            // PadRight(45) keeps every Substring below in range, and Substring(45) gives an empty
            // answer string for short lines. The fields sit at 0-based columns 2–10 (id), 12–24
            // (surname), 25–31 (first name), 32 (initial), 33–35 (course code), 36–43 (version),
            // with answers from column 45; columns 0–1, 11 and 44 are skipped.
            var student = line.Substring(2, 9).Trim();
            var surname = line.Substring(12, 13).Trim();
            var firstname = line.Substring(25, 7).Trim();
            var initial = line.Substring(32, 1).Trim();
            var coursecode = line.Substring(33, 3);
            // The version is not trimmed, so any spaces stay part of the set keys and of the
            // answer-key file name.
            var version = line.Substring(36, 8);
            var ansCodes = line.Substring(45);
            #endregion

            #region version maintenance and checks
            //
            // check for version duplicates
            //
            if (!usedVersions.Add(version)) duplicateVersions.Add(version);

            //
            // if version ID is not a number or fails checksum add it
            //
            if (!uint.TryParse(version, out uint versionNumber) || UintEx.ChecksumFails(versionNumber))
            {
                // Reached when the version does not parse as a uint, which includes any version
                // with spaces, or when ChecksumFails returns true. The duplicate check just above
                // relies on HashSet.Add returning false from the second sighting on, so a version
                // seen three times is still listed once.
                versionsFailingChecksum.Add(version);
            }
            #endregion

            #region process the answer sheet
            // The key path is the answers folder (default ".") joined with the version plus
            // ".txt", for example "./12345678.txt".
            var answerFilename = Path.ChangeExtension(Path.Combine(options[OPT_ANSWERS_FOLDER], version), "txt");
            ret = new AnswerSheetProxy()
            {
                StudentId = student,
                Surname = surname,
                Firstname = firstname,
                MiddleInitial = initial,
                CourseCode = coursecode,
                Version = version
            };
            // Without a key file, the sheet comes back with an empty QInfo and TotalMarks 0, and
            // the caller still prints and saves it.
            if (File.Exists(answerFilename))
            {
                foreach (var lineOfAnswerFile in File.ReadAllLines(answerFilename))
                {
                    if (!string.IsNullOrWhiteSpace(lineOfAnswerFile))
                    {
                        // Each key line holds three tab-separated fields; the first is ignored,
                        // and the second and third are the expected answer code and the mark.
                        // uint.Parse throws on a non-numeric field, which ends the whole run.
                        var qans = lineOfAnswerFile.Split('\t');
                        if (qans.Length == 3)
                        {
                            var qinfo = new QuestionInfo()
                            {
                                ExpectedAnswer = uint.Parse(qans[1]),
                                Mark = uint.Parse(qans[2])
                            };

                            ret.QInfo.Add(qinfo);
                        }
                        else
                        {
                            // A line with the wrong field count is skipped with a warning, and the
                            // questions after it move up one position. This also shifts which two
                            // answer characters they are matched with.
                            Console.WriteLine(answerFilename + " appears to be corrupt.");
                        }
                    }
                }

                // This must come after the key is loaded, because QInfo's count decides how many
                // answer codes are read.
                ret.PopulateSubmittedAnswers(ansCodes);
            }
            else
            {
                Console.WriteLine("Cannot open " + answerFilename + ".");
            }
            #endregion
            return ret;
        }

        public static void AddOptions()
        {
            options.UsageString = "[options] answerFile";

            // Both folders take a default value, so neither option has to be given on the command
            // line.
            options.AddValue(OPT_ANSWERS_FOLDER, "specify answers folder", ".", "folder");
            options.AddValue(OPT_RESULTS_FOLDER, "specify results folder", "_results", "folder");
            options.AddFlag(OPT_INCLUDE_FEEDBACK, "include feedback in results");

            options.AddFlag(OPT_HELP, "print this option summary");
            options.AddFlag(OPT_VERSION, "print the version");
            options.AddFlag(OPT_VALUES, "print the current values of options");
            options.AddProtectedFlag(OPT_DEBUG, "print out debugging information");
        }

        /// <summary>
        /// Holds all the options for this class
        /// </summary>
        public static OptionManager options = new OptionManager();
    }
}
