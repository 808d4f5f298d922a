/*
 * Command-line tool that marks coursework submissions. Main registers the options, parses them and
 * handles help and version. MarkAllSubmissions then finds each text file named after the
 * coursework id in the submissions folder. It marks each one with a coursework object built from a
 * plugin file and writes results, specification and answers files, named by student number, into
 * the results folder. The option manager is a static field shared by all methods, so AddOptions
 * must run before Parse.
 */
using System;
using System.IO;

using Utilities.CommandLine;
using Utilities.Build;

namespace Utilities.Courses
{
	class Program
	{
		const string OPT_HELP               = "help";
		const string OPT_VERSION            = "version";
		const string OPT_COURSE_WORK        = "coursework";
		const string OPT_COURSE_TYPE        = "type";
		const string OPT_ANSWERS            = "answers";
		const string OPT_CSV                = "csv";
		const string OPT_SUBMISSIONS_FOLDER = "submissions";
		const string OPT_RESULTS_FOLDER     = "results";

		public static OptionManager options = new OptionManager();

		static void Main(string[] args)
		{
			var prog = new Program();

			prog.AddOptions();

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

			var courseId     = options[OPT_COURSE_WORK];
			var courseworkType = options[OPT_COURSE_TYPE];

			prog.MarkAllSubmissions(courseId, courseworkType);
		}

		private void MarkAllSubmissions(string courseId, string courseworkType)
		{
			// Without a coursework id nothing is marked, and the program ends without a message.
			if (string.IsNullOrWhiteSpace(courseId))
				return;

			var submissionsFolder = options[OPT_SUBMISSIONS_FOLDER];

			var pattern = courseId + "-*.txt";

			Console.WriteLine("Searching directory {0} for {1}", submissionsFolder, pattern);
			var textFiles = Directory.GetFiles(submissionsFolder, pattern);

			foreach (var textFile in textFiles)
			{
				// The plugin path is the id folder joined with the id given a DLL extension, so id
				// X gives X.DLL inside folder X; a new coursework instance is created for each
				// submission.
				var pluginFile = Path.Combine(courseId, Path.ChangeExtension(courseId, "DLL"));
				var coursework = CreateCourseworkInstance(courseworkType, pluginFile);

				if (coursework == null)
				{
					Console.WriteLine("Could not create coursework instance");
					return;
				}

				// The matric number is the file name after the id and its dash, up to the first
				// dot: X-1234567.v2.txt yields 1234567, and a non-numeric part throws.
				var matricNumber = uint.Parse(Path.GetFileNameWithoutExtension(textFile).Substring(courseId.Length + 1).Split('.')[0]);

				Directory.CreateDirectory(options[OPT_RESULTS_FOLDER]);
				// All three outputs share the matric number as base name and differ only by
				// extension: txt, html and log.
				var resultsFile = Path.ChangeExtension(Path.Combine(options[OPT_RESULTS_FOLDER], matricNumber.ToString()), "txt");

				var addAnswers = options.IsFlagOptionSet(OPT_ANSWERS);

				var submission = File.ReadAllText(textFile);
				double finalMark;
				var results = coursework.MarkingResult(addAnswers, matricNumber, submission, out finalMark);
				if (options.IsFlagOptionSet(OPT_CSV))
				{
					Console.WriteLine(string.Format("{0}\t{1}", matricNumber, finalMark));
				}
				File.WriteAllText(resultsFile, results);

				var specification = coursework.Specification(false, matricNumber);
				File.WriteAllText(Path.ChangeExtension(resultsFile, "html"), specification);

				var answers = coursework.Answers(true, matricNumber);
				File.WriteAllText(Path.ChangeExtension(resultsFile, "log"), answers);
			}
		}

		private static Coursework CreateCourseworkInstance(string courseworkType, string pluginFile)
		{
			Coursework coursework;

			// Only mcq and binary pick specific coursework types; any other value, including the
			// empty default, is passed to Coursework.CreateCourseworkInstance.
			switch (courseworkType)
			{
				case "mcq":
					coursework = new MultichoiceCoursework(pluginFile);
					break;
				case "binary":
					coursework = new NontextCoursework(pluginFile);
					break;
				default:
					coursework = Coursework.CreateCourseworkInstance(pluginFile);
					break;
			}

			return coursework;
		}

		public void AddOptions()
		{
			// Commandline options
			options.UsageString = "[options]";
			options.AddFlag(OPT_HELP, "print this option summary");
			options.AddFlag(OPT_VERSION, "print the version");
			options.AddValue(OPT_COURSE_WORK, "specify coursework id", "", "id");
			options.AddValue(OPT_COURSE_TYPE, "specify coursework type", "", OPT_COURSE_TYPE);	
			options.AddFlag(OPT_ANSWERS, "add answers to the marking results");
			options.AddFlag(OPT_CSV, "print to marks to console");
			options.AddValue(OPT_SUBMISSIONS_FOLDER, "specify submissions folder", ".", "folder");
			options.AddValue(OPT_RESULTS_FOLDER, "specify results folder", "_results", "folder");
		}
	}
}
