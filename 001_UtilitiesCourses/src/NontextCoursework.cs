/*
 * Hands each student one data file picked from the folder at PluginFileBaseName by the uid-seeded
 * Random, filtered by the FileExt setting. Settings come from the .config.txt file and extra MIME
 * types from the .mimes.txt file, both as "key:value" lines. Each chosen file has a sibling
 * ".answers.txt" holding "n: value" lines, which serve as the model answers and as the marking
 * key, one mark each. Every public entry point calls InitInputs first, so the choice is recomputed
 * from the uid each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utilities.Courses
{
	public class NontextCoursework : Coursework
	{
		/// <summary>
		/// The built-in entries take precedence, because ReadMimeTypes only adds keys that are not
		/// already present.
		/// </summary>
		private Dictionary<string, string> MIME_Types = new Dictionary<string, string>
		{
			{ "bin", "application/binary" },
			{ "pcap"	, "application/vnd.tcpdump.pcap" },
			{ "jpg"		, "image/jpeg" },
			{ "png"		, "image/png" },
			{ "zip"		, "application/zip" },
			{ "7z"		, "application/x-7z-compressed" }
		};

		// Keeps the settings initialized via .config.txt file
		private readonly Dictionary<string, string> config = new Dictionary<string, string>();

		private string chosenFile;
		private string chosenAnswerFile;
		private string answersheet;

		public NontextCoursework(string filebase)
		{
			// Drops the extension; the resulting path is also the directory that InitInputs
			// searches for data files.
			PluginFileBaseName = Path.Combine(Path.GetDirectoryName(filebase), Path.GetFileNameWithoutExtension(filebase));
			ReadMimeTypes();
			ReadConfig();
			Initialize();
		}

		public override Stream Media(uint uid, out string mimeType, ref string fileExt)
		{
			string defaultExt = null;
			// The base call sets the default mimeType "application/binary".
			base.Media(uid, out mimeType, ref defaultExt);
			// The indexer throws KeyNotFoundException if the config has no FileExt entry.
			defaultExt = config["FileExt"];

			// An extension supplied by the caller is kept; otherwise the configured one is
			// returned through fileExt.
			if (String.IsNullOrWhiteSpace(fileExt))
			{
				// use this default file
				fileExt = defaultExt;

				// but check if overwritten from the file extension setting
				string newFileExt = GetSetting("FileExt");
				if (!String.IsNullOrWhiteSpace(newFileExt))
				{
					fileExt = defaultExt = newFileExt;
				}
			}

			InitInputs(uid);

			// An unknown extension keeps the default binary MIME type.
			if (MIME_Types.ContainsKey(fileExt))
			{
				mimeType = MIME_Types[fileExt];
			}

			MemoryStream ms = null;

			// If no file was chosen, File.Exists(null) is false and null is returned.
			if (File.Exists(chosenFile))
			{
				ms = new MemoryStream(File.ReadAllBytes(chosenFile));
				ms.Seek(0, SeekOrigin.Begin);
			}

			return ms;
		}

		/// <summary>
		/// Returns the answers chosen for the user, or the blank answer sheet.
		/// </summary>
		public override string Answers(bool withAnswers, uint uid)
		{
			InitInputs(uid);

			string answers = "";
			if (withAnswers)
			{
				if (File.Exists(chosenAnswerFile))
				{
					answers = File.ReadAllText(chosenAnswerFile);
				}
				else
				{
					// With no answers file, the chosen file's path is returned instead.
					answers = chosenFile;
				}
			}
			else
			{
				if (File.Exists(answersheet))
				{
					answers = File.ReadAllText(answersheet);
				}
			}
			return answers;
		}

		public override string MarkingResult(bool withAnswers, uint uid, string submission, out double mark)
		{
			InitInputs(uid);

			mark = 0;
			var sb = new StringBuilder();

			var submittedAnswers = Coursework.ProcessAnswerFile(submission);
			// File.ReadAllText throws if the chosen file has no answers file.
			var correctAnswers = Coursework.ProcessAnswerFile(File.ReadAllText(chosenAnswerFile));
			double marksOverall = 0;
			foreach (var correctAnswer in correctAnswers)
			{
				string val = "";
				if (submittedAnswers.ContainsKey(correctAnswer.Key))
				{
					val = submittedAnswers[correctAnswer.Key];
				}
				if (withAnswers)
				{
					sb.AppendFormat("{0}: correct answer: [{1}]; your answer: [{2}]\n", correctAnswer.Key, correctAnswer.Value, val);
				}

				// Exact ordinal match, with every key worth one mark; for example, 3 of 4 keys
				// matched reports "3/4".
				if (String.CompareOrdinal(correctAnswer.Value, val) == 0)
				{
					mark++;
				}
				else
				{
					sb.AppendFormat("{0}: incorrect answer\n", correctAnswer.Key);
				}

				marksOverall++;
			}
			sb.AppendLine();
			sb.AppendFormat("Your total marks: {0}/{1}\n", mark, marksOverall);
			return sb.ToString();
		}

		private void InitInputs(uint uid)
		{
			Random random = GetRandom(uid);

			string fileMask = String.Format("*.{0}", config["FileExt"]);
			// The index below picks from the files in ordinal name order, so a uid always gets the
			// same file whatever order Directory.GetFiles returns them in.
			string[] files = Directory.GetFiles(PluginFileBaseName, fileMask);
			Array.Sort(files, StringComparer.Ordinal);
			int numProjectsInList = files.Length;
			if (numProjectsInList > 0)
			{
				// The upper bound is exclusive, so 5 files give an index from 0 to 4.
				int randomIndex = random.Next(0, numProjectsInList);
				chosenFile = files[randomIndex];
				// For example, "p3.pcap" gives "p3.answers.txt".
				chosenAnswerFile = Path.ChangeExtension(chosenFile, ".answers.txt");
			}

			// Path.Combine throws if the AnswerSheet setting is absent, because GetSetting then
			// returns null.
			answersheet = Path.Combine(PluginFileBaseName, GetSetting("AnswerSheet"));
		}

		public string GetSetting(string key)
		{
			string value = null;
			if (config.ContainsKey(key))
			{
				value = config[key];
			}
			return value;
		}

		/// <summary>
		/// Looks for a config file which specifies configuration for this
		/// non-text plugin.
		/// </summary>
		private void ReadConfig()
		{
			string configFile = Path.ChangeExtension(PluginFileBaseName, ".config.txt");
			if (File.Exists(configFile))
			{
				using (StreamReader sr = new StreamReader(configFile))
				{
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						if (!String.IsNullOrWhiteSpace(line))
						{
							// Only the first two tokens are kept, so "a:b:c" stores value "b".
							// Keys and values are not trimmed, and the first occurrence of a key
							// wins.
							var tokens = line.Split(':');
							if (tokens.Length > 1)
							{
								var key = tokens[0];
								var value = tokens[1];

								if (!config.ContainsKey(key))
								{
									config.Add(key, value);
								}
							}
						}
					}
				}
			}
		}

		private void ReadMimeTypes()
		{
			string mimesFile = Path.ChangeExtension(PluginFileBaseName, ".mimes.txt");
			if (File.Exists(mimesFile))
			{
				using (StreamReader sr = new StreamReader(mimesFile))
				{
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						if (!String.IsNullOrWhiteSpace(line))
						{
							var tokens = line.Split(':');
							if (tokens.Length > 1)
							{
								var key = tokens[0];
								var value = tokens[1];

								if (!MIME_Types.ContainsKey(key))
								{
									MIME_Types.Add(key, value);
								}
							}
						}
					}
				}
			}
		}
	}
}
