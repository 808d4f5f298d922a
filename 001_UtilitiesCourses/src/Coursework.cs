/*
 * Provides the base for coursework plugins and the helpers they share. CreateCourseworkInstance
 * loads an assembly, makes the first strict subclass of Coursework it finds, sets
 * PluginFileBaseName and then calls Initialize, which reads admin IDs from the sibling .txt file.
 * The virtual Specification, Media, Answers and MarkingResult return empty defaults until a
 * subclass overrides them. The static helpers parse "number: answer" submissions and compare
 * numeric answers within a percentage. GetRandom gives the same sequence for the same uid and
 * Year, so a student's generated content can be rebuilt when it is marked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Utilities.Courses
{
	public class Coursework
	{
		/// <summary>
		/// Part of the random seed, so one uid gets different content when Year differs.
		/// </summary>
		public uint Year = (uint)DateTime.Now.Year;

		private const int RANDOM_ADJUSTMENT = 4;

		protected MemoryStream ms;
		public const string EmptyDocument = "<html><head><title></title></head><body/></html>";

		/// <summary>
		/// Plugin path without extension; sibling files such as .txt, .CSV or .config.txt are found
		/// from it with Path.ChangeExtension.
		/// </summary>
		public string PluginFileBaseName { get; protected set; }
		protected string PluginDir { get => Path.GetDirectoryName(this.PluginFileBaseName); }
		protected string PluginPath { get => Path.ChangeExtension(this.PluginFileBaseName, ".DLL"); }

		public virtual void Initialize()
		{
			AddAdminsFromFile();
		}

		public virtual string Specification(bool withAnswers, uint uid)
		{
			return EmptyDocument;
		}

		public virtual Stream Media(uint uid, out string mimeType, ref string fileExtension)
		{
			mimeType = "application/binary";
			fileExtension = "bin";
			return null;
		}

		public virtual string Answers(bool withAnswers, uint uid)
		{
			return EmptyDocument;
		}

		public virtual string MarkingResult(bool withAnswers, uint uid, string submission, out double mark)
		{
			mark = 0;
			return EmptyDocument;
		}
		protected HashSet<uint> admins = new HashSet<uint>();

		public bool IsAdmin(uint id)
		{
			return admins.Contains(id);
		}

		private void AddAdminsFromFile()
		{
			// If PluginFileBaseName is null, ChangeExtension returns null and the guard skips
			// reading.
			string filename = Path.ChangeExtension(this.PluginFileBaseName, "txt");
			if (!string.IsNullOrWhiteSpace(filename) && File.Exists(filename))
			{
				using (StreamReader sr = new StreamReader(filename))
				{
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						string adminID = line.Trim();
						if (!string.IsNullOrEmpty(adminID))
						{
							// A non-numeric line makes uint.Parse throw, which stops Initialize.
							uint id = uint.Parse(adminID);
							admins.Add(id);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null if the file is missing or holds no subclass; the type needs a public
		/// parameterless constructor for Activator.CreateInstance.
		/// </summary>
		public static Coursework CreateCourseworkInstance(string pluginFile)
		{
			Coursework cw = null;
			if (File.Exists(pluginFile))
			{
				var dll = Assembly.LoadFrom(pluginFile);
				foreach (var type in dll.GetTypes())
				{
					if (InheritsFrom(type, typeof(Coursework)))
					{
						cw = (Coursework)Activator.CreateInstance(type);
						// The name must be set before Initialize, because AddAdminsFromFile
						// derives the admin file path from it.
						cw.PluginFileBaseName = Path.ChangeExtension(pluginFile, null);
						cw.Initialize();
						break;
					}
				}

			}

			return cw;
		}

		/// <summary>
		/// Splits each line at its first colon, so "3: B" gives key "3" and value "B". Keys are not
		/// trimmed, lines with no colon or a blank key are dropped, and on a duplicate key the
		/// first line wins.
		/// </summary>
		public static Dictionary<string, string> ProcessAnswerFile(string submission)
		{
			Dictionary<string, string> answers = new Dictionary<string, string>();

			char[] chars = new char[] { '\r', '\n' };
			string[] lines = submission.Split(chars, StringSplitOptions.RemoveEmptyEntries);

			foreach (var line in lines)
			{
				int indexOfColon = line.IndexOf(':');
				if (indexOfColon >= 0)
				{
					string no = line.Substring(0, indexOfColon);
					string answerValue = line.Substring(indexOfColon + 1);

					if (!string.IsNullOrWhiteSpace(no))
					{
						if (!answers.ContainsKey(no))
						{
							answers.Add(no, answerValue.Trim());
						}
					}
				}
			}

			return answers;
		}

		private static bool InheritsFrom(Type type, Type baseType)
		{
			// check base type
			Type currentBaseType = type;
			// The walk starts at the type's base, so baseType itself returns false and only real
			// subclasses match.
			while (currentBaseType != null)
			{
				currentBaseType = currentBaseType.BaseType;

				if (currentBaseType == baseType)
				{
					return true;
				}
			}

			return false;
		}

		public Random GetRandom(uint uid)
		{
			// For example, uid 1000 gives seed 1000 + Year + 4.
			return new Random((int)uid + (int)Year + RANDOM_ADJUSTMENT);
		}

		protected static void InitSentences(string sentencesFile, List<string> ptSentences)
		{
			// The list is cleared first, so a missing file leaves it empty.
			ptSentences.Clear();

			if (!string.IsNullOrWhiteSpace(sentencesFile) && File.Exists(sentencesFile))
			{
				string line;
				StreamReader sr = new StreamReader(sentencesFile);
				while ((line = sr.ReadLine()) != null)
				{
					string phrase = line.Trim();
					if (!string.IsNullOrEmpty(phrase))
					{
						ptSentences.Add(phrase);
					}
				}
				sr.Close();
			}
		}

		/// <summary>
		/// Calculates if two doubles are equal within thresholdPercent of the second value.
		/// </summary>
		public static bool DoublesEqual(string d1, string d2, double thresholdPercent)
		{
			double dv1;
			double dv2;

			try
			{
				dv1 = Double.Parse(d1);
				dv2 = Double.Parse(d2);
			}
			catch (Exception)
			{
				return false;
			}

			return DoublesEqual(dv1, dv2, thresholdPercent);
		}

		/// <summary>
		/// Calculates if two integers are equal within thresholdPercent of the second value.
		/// </summary>
		public static bool IntsEqual(string d1, string d2, double thresholdPercent)
		{
			double dv1;
			double dv2;

			try
			{
				// int.Parse rejects "3.0", so such input compares as unequal.
				dv1 = int.Parse(d1);
				dv2 = int.Parse(d2);
			}
			catch (Exception)
			{
				return false;
			}

			return DoublesEqual(dv1, dv2, thresholdPercent);
		}

		/// <summary>
		/// The difference is taken relative to dv2. For example, 99 against 100 with threshold 2
		/// gives 1 &lt; 2, which is true. A dv2 of 0 needs an exact 0, and a threshold of 0 never
		/// matches a nonzero value.
		/// </summary>
		private static bool DoublesEqual(double dv1, double dv2, double thresholdPercent)
		{
			bool result = false;

			if (dv2 == 0)
			{
				result = (dv1 == 0);
			}
			else if (Math.Abs((dv1 - dv2) / dv2) * 100 < thresholdPercent)
			{
				result = true;
			}

			return result;
		}
	}
}
