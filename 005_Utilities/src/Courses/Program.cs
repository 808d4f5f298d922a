using System;
using System.IO;
using Utilities.Build;
using Utilities.CommandLine;

namespace Utilities.Courses	{
	/// <summary>Given a library file generate some coursework documents from it.</summary>
	/// <remarks>The assumption is that the library are correct!</remarks>
	internal class Program	{
		/// <summary>The user ID to generate for.</summary>
		private const string OPT_UID = "uid";
		/// <summary>Run as an admin.</summary>
		private const string OPT_ADMIN = "admin";
		/// <summary>The year to generate.</summary>
		private const string OPT_YEAR = "year";
		/// <summary>Set debugging output.</summary>
		private const string OPT_DEBUG = "debug";
		/// <summary>Print out the help.</summary>
		private const string OPT_HELP = "help";
		/// <summary>Print out the version.</summary>
		private const string OPT_VERSION = "version";
		/// <summary>Print out the options and values.</summary>
		private const string OPT_VALUES= "values";

		/// <summary>Main program.</summary>
		/// <param name="args">Command line arguments to process.</param>
		private static void Main(string[] args)	{
			AddOptions();

			if (!options.Parse(args))	{
				options.Usage();

				return;
			}

			// Standard flags first.
			if (options.IsFlagOptionSet(OPT_HELP))	{
				options.Usage();

				return;
			}
			else
			if (options.IsFlagOptionSet(OPT_VERSION))	{
				Console.WriteLine($"{options.ProgName} version {BuildDate.DateVersion}");

				return;
			}
			else
			if (options.IsFlagOptionSet(OPT_VALUES))	{
				options.Values();

				return;
			}

			// Now check we have the correct number of arguments.
			if (options.NumberOfArguments != 1)	{
				Console.WriteLine($"{options.ProgName} version {BuildDate.DateVersion}");
				Console.WriteLine("A single plugin/library file required.");

				options.Usage();

				return;
			}

			// Get the assembly from the file name.
			string	libraryFile	= Path.ChangeExtension(options.GetArgument(0), "DLL");
			string	templateFile	= Path.ChangeExtension(options.GetArgument(0), "Template.html");

			// Check it exist.
			if (!File.Exists(libraryFile))	{
				Console.WriteLine($"Library file {libraryFile} not found.");

				options.Usage();

				return;
			}

			// Check the template file exists.
			if (!File.Exists(templateFile))	{
				Console.WriteLine($"Template file {templateFile} not found.");
				Console.WriteLine("Non-templated coursework is not supported.");

				return;
			}

			// Get the specified user ID.
			uint	uid	= uint.Parse(options[OPT_UID]);

			// Run as an admin, so print the answers.
			bool	admin	= options.IsFlagOptionSet(OPT_ADMIN);

			// Get requested year.
			uint	year	= uint.Parse(options[OPT_YEAR]);

			if (year == 0)
				year = (uint)DateTime.Now.Year;

			// Get the coursework.
			if (!(Coursework.CreateCourseworkInstance(libraryFile) is TemplatedCoursework CwWork))	{
				Console.WriteLine("Non-templated coursework is not supported.");

				return;
			}

			// Set the year.
			CwWork.Year = year;

			// Write out the html.
			File.WriteAllText($"{uid}.html", CwWork.Specification(admin, uid));

			// Write out the answers.
			File.WriteAllText($"{uid}.txt", CwWork.Answers(admin, uid));
		}

		/// <summary>Add the options to the options manager.</summary>
		public static void AddOptions()	{
			// Usage string.
			options.UsageString	= "[options] courseworkID";

			// Add the options.
			options.AddValue(OPT_UID, "user ID", "0", "int");
			options.AddFlag(OPT_ADMIN, "run in admin mode");
			options.AddValue(OPT_YEAR, "specify year", "0", OPT_YEAR);
			options.AddFlag(OPT_HELP, "print this option summary");
			options.AddFlag(OPT_VERSION, "print the version");
			options.AddFlag(OPT_VALUES, "print the current values of options");

			// Protected flags.
			options.AddProtectedFlag(OPT_DEBUG, "print out debugging information");
		}

		/// <summary>Option manager to use.</summary>
		public static OptionManager options	= new OptionManager();
	}
}
