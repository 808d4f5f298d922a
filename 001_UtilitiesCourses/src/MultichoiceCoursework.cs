/*
 * Builds a personalised multiple-choice HTML assessment from the question XML files listed in the
 * plugin's .CSV file. Each file is checked against Question.xsd and turned into an XYZ or TRUTH
 * question that draws from one per-student Random. As each question is built, the DoAnswer
 * callback records its correct answer and marks, so the answer key only exists as a side effect of
 * generation. For that reason Answers and MarkingResult regenerate the specification after
 * InitInputs has reseeded the Random and cleared the counters, and the same uid then produces the
 * same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Utilities.Courses
{
	public class MultichoiceCoursework : Coursework
	{
		/// <summary>
		/// One generator is shared by all questions in CSV order, so adding or moving a question
		/// changes the choices in the questions that follow it.
		/// </summary>
		Random random;
		/// <summary>
		/// One-based number of the next recorded answer. It only advances in DoAnswer, so files
		/// that fail validation or checks take no number.
		/// </summary>
		int qNo = 1;
		readonly StringBuilder answersSB = new StringBuilder();
		/// <summary>
		/// Maps the question number as a string to the correct answer text and the marks it is
		/// worth.
		/// </summary>
		readonly Dictionary<string, (String value, int marksWorth)> answers = new Dictionary<string, (string, int)>();

		public MultichoiceCoursework(string filebase)
		{
			// The base name must be set before Initialize, because the admin file is found from
			// it.
			this.PluginFileBaseName = filebase;
			this.Initialize();
		}

		public override string Specification(bool withAnswers, uint uid)
		{
			this.InitInputs(uid);

			var html = Coursework.EmptyDocument;
			// GenerateHTML returns its stream rewound to position 0, so ReadToEnd gets the whole
			// document.
			using (var reader = new StreamReader(this.GenerateHTML(withAnswers, uid)))
			{
				html = reader.ReadToEnd();
			}

			return html;
		}

		public override string Answers(bool withAnswers, uint uid)
		{
			this.InitInputs(uid);

			string csv = Path.ChangeExtension(this.PluginFileBaseName, "CSV");
			// With answers, Specification fills answersSB through DoAnswer, giving the "AUID: uid"
			// header and then "n: answer" lines. Without answers, a blank "n: " line is written
			// for each listed file that exists, numbered by its position in the CSV.
			if (withAnswers)
			{
				// Doesn't need the results. Is just here to calculate the answers
				this.Specification(withAnswers, uid);
			}
			else
			{
				// File.ReadAllText throws if the CSV is missing.
				string[] xmlFiles = File.ReadAllText(csv).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < xmlFiles.Length; i++)
				{
					string xmlFile = Path.Combine(this.PluginDir, xmlFiles[i]);

					if (File.Exists(xmlFile))
					{
						this.answersSB.AppendLine(string.Format("{0}: ", i + 1));
					}
				}
			}

			return this.answersSB.ToString();
		}

		/// <summary>
		/// Each recorded answer is compared to the submitted value with the same key, ordinally and
		/// case-sensitively. A missing answer counts as an empty string and extra submitted keys
		/// are ignored. For example, with keys "1" worth 2 and "2" worth 3 and a correct "1" only,
		/// the result reads "2/5".
		/// </summary>
		public override string MarkingResult(bool withAnswers, uint uid, string submission, out double mark)
		{
			this.InitInputs(uid);

			// Quickly run a pretend specification to get the answers
			// as a by-product
			this.Specification(withAnswers, uid);

			mark = 0;
			var sb = new StringBuilder();

			var submittedAnswers = Coursework.ProcessAnswerFile(submission);
			int marksOverall = 0;
			foreach (var answer in this.answers)
			{
				string val = "";
				string correctAnswer = answer.Value.value;
				int marksWorth = answer.Value.marksWorth;

				if (submittedAnswers.ContainsKey(answer.Key))
				{
					val = submittedAnswers[answer.Key];
				}
				if (withAnswers)
				{
					sb.AppendFormat("{0}: correct answer: [{1}]; your answer: [{2}]\n", answer.Key, correctAnswer, val);
				}

				if (string.CompareOrdinal(correctAnswer, val) == 0)
				{
					mark += marksWorth;
				}
				else
				{
					sb.AppendFormat("{0}: incorrect answer\n", answer.Key);
				}

				marksOverall += marksWorth;
			}
			sb.AppendLine();
			sb.AppendFormat("Your total marks: {0}/{1}\n", mark, marksOverall);
			return sb.ToString();
		}

		/// <summary>
		/// The prologue and epilogue are inserted raw, so they must already be well-formed markup
		/// or the document breaks.
		/// </summary>
		private Stream GenerateHTML(bool withAnswers, uint uid)
		{
			string csv = Path.ChangeExtension(this.PluginFileBaseName, "CSV");

			string humanReadableTitle = Path.GetFileNameWithoutExtension(this.PluginFileBaseName);

			string prologueFile = Path.ChangeExtension(this.PluginFileBaseName, ".prologue.html");
			string prologue = "";
			if (File.Exists(prologueFile))
			{
				prologue = File.ReadAllText(prologueFile);
			}
			string epilogueFile = Path.ChangeExtension(this.PluginFileBaseName, ".epilogue.html");
			string epilogue = "";
			if (File.Exists(epilogueFile))
			{
				epilogue = File.ReadAllText(epilogueFile);
			}

			XmlWriterSettings settings = new XmlWriterSettings
			{
				OmitXmlDeclaration = false,
				Indent = true,
				IndentChars = "   "
			};
			var ms = new MemoryStream();
			// XmlWriterSettings.CloseOutput defaults to false, so disposing the writer leaves ms
			// open to be returned.
			using (XmlWriter xw = XmlWriter.Create(ms, settings))
			{
				xw.WriteStartDocument();

				xw.WriteStartElement("html");
				{
					// HEAD
					xw.WriteStartElement("head");
					{
						xw.WriteStartElement("title");
						xw.WriteString(humanReadableTitle);
						xw.WriteEndElement();

						xw.WriteStartElement("style");
						{
							xw.WriteString(".xyz { padding-top: 1em;   padding-bottom: 1em; }");
						}
						xw.WriteEndElement();

						xw.WriteStartElement("script");
						{
							xw.WriteAttributeString("type", "text/javascript");
							xw.WriteAttributeString("async", "async");
							xw.WriteAttributeString("src", "https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.5/latest.js?config=TeX-MML-AM_CHTML");
							// apparently a space is needed for this to work...
							xw.WriteString(" ");
						}
						xw.WriteEndElement();
					}
					xw.WriteEndElement();

					// Body
					xw.WriteStartElement("body");
					{
						xw.WriteRaw(prologue);

						xw.WriteStartElement("ol");
						{
							// With no CSV file, the list is left empty.
							if (File.Exists(csv))
							{
								// Entries are separated by whitespace only, so file names cannot
								// hold spaces and commas are not separators.
								string[] xmlFiles = File.ReadAllText(csv).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
								for (int i = 0; i < xmlFiles.Length; i++)
								{
									string xmlFile = Path.Combine(this.PluginDir, xmlFiles[i]);

									if (File.Exists(xmlFile))
									{
											xw.WriteStartElement("li");
											xw.WriteAttributeString("style", "margin: 2em 0;");
											{
												// the list of questions will be here
												this.PopulateQuestion(xw, xmlFile, withAnswers);
												// The next question's introduction is written inside
												// the current list item, after a page break.
												this.DoPrologueForFollowingQuestion(xw, xmlFiles, i);
											}
											xw.WriteEndElement();
									}
								}
							}
						}
						xw.WriteEndElement();

						xw.WriteRaw(epilogue);

						xw.WriteStartElement("hr");
						xw.WriteAttributeString("style", "margin-right:100%; width:30%;");
						xw.WriteEndElement();

						xw.WriteStartElement("p");
						xw.WriteString(string.Format("This assessment is personalized for {0}. ", uid));
						xw.WriteString("'I love deadlines. I love the whooshing noise they make as they go by.'");
						xw.WriteEndElement();
						xw.WriteStartElement("p");
						{
							xw.WriteString("Powered by ");
							xw.WriteStartElement("a");
							{
								xw.WriteAttributeString("href", "http://assessments.example/");
								xw.WriteString("Dividni");
							}
							xw.WriteEndElement();
							xw.WriteString(".");
						}
						xw.WriteEndElement();
					}
					xw.WriteEndElement();
				}
				xw.WriteEndElement();

				xw.WriteEndDocument();
			}

			// Rewinding lets the caller read from the start.
			ms.Flush();
			ms.Seek(0, SeekOrigin.Begin);

			return ms;
		}

		/// <summary>
		/// f is the index of the current file. For example, while a.xml is written with b.xml next,
		/// this looks for b.prologue.html and inserts it only if it exists.
		/// </summary>
		void DoPrologueForFollowingQuestion(XmlWriter xw, string[] xmlFiles, int f)
		{
			// We will attempt to read the file which follows after the current one
			// in order to introduce it. This will typically be used to describe the
			// story behind it.
			if (f < xmlFiles.Length - 1)
			{
				string nextFile = Path.ChangeExtension(Path.Combine(this.PluginDir, xmlFiles[f + 1]), ".prologue.html");
				if (File.Exists(nextFile))
				{
					// Insert page-break after each question.
					xw.WriteStartElement("p");
					xw.WriteAttributeString("style", "page-break-after: always;");
					xw.WriteEndElement();

					// insert the file contents
					xw.WriteRaw(File.ReadAllText(nextFile));
				}
			}
		}

		void PopulateQuestion(XmlWriter xw, string xmlFile, bool withAnswers)
		{
			// Question.xsd lies beside this assembly.
			string schemaFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Question.xsd");
			ValidateXml xmlValidator = new ValidateXml();

			// A failing file writes the schema path, the file path and the errors as text. It
			// records no answer and uses no random numbers.
			if (!xmlValidator.Validate(xmlFile, schemaFile))
			{
				xw.WriteString(string.Format("{0}\t{1}\n", schemaFile, xmlFile));
				xw.WriteString(xmlValidator.ValidationErrors());
				return;
			}

			this.ProcessQuestion(xw, xmlFile, withAnswers);
		}

		private void ProcessQuestion(XmlWriter xw, string xmlFile, bool withAnswers)
		{
			QuestionType xmlQ = null;
			XmlSerializer x = new XmlSerializer(typeof(QuestionType));

			byte[] xmlBytes = File.ReadAllBytes(xmlFile);
			using (MemoryStream ms = new MemoryStream(xmlBytes))
			{
				using (XmlTextReader xr = new XmlTextReader(ms))
				{
					// With no resolver, no external DTDs or entities are fetched during
					// deserialising.
					xr.XmlResolver = null;
					xmlQ = (QuestionType)x.Deserialize(xr);
					TrueFalseQuestion q = null;

					// check all the parameters for validity
					bool skipProcessing = false;
					// Types other than XYZ and TRUTH leave q null, so nothing is rendered.
					switch (xmlQ.type)
					{
						case TypeType.Xyz:
						{
							q = new XyzQuestion(this.random, withAnswers);
							// XYZ needs at least three true and three false statements, and TRUTH
							// needs one true and four false. A shortfall writes a message and sets
							// skipProcessing to true, which skips the question.
							if (xmlQ.TrueAnswers.Length < 3)
							{
								xw.WriteString("At least three true statements required.");
								skipProcessing = true;
							}

							if (xmlQ.FalseAnswers.Length < 3)
							{
								xw.WriteString("At least three false statements required.");
								skipProcessing = true;
							}
							break;
						}
						case TypeType.Truth:
						{
							q = new TruthQuestion(this.random, withAnswers);
							if (xmlQ.TrueAnswers.Length < 1)
							{
								xw.WriteString("At least one true statement required.");
								skipProcessing = true;
							}
							if (xmlQ.FalseAnswers.Length < 4)
							{
								xw.WriteString("At least four false statements required.");
								skipProcessing = true;
							}
							break;
						}
					}

					if (!skipProcessing && q != null)
					{
						q.Id = xmlQ.id;
						q.Stem = xmlQ.Stem;
						q.Marks = xmlQ.marks;
						q.ShowMarks = xmlQ.showMarks;

						q.AnswersInConstantWidthFont = xmlQ.ansInConstWidthFont;
						q.AnswersInPreTag = xmlQ.ansInPreTag;
						q.HtmlEncodeAnswers = xmlQ.htmlEncodeAnswers;

						for (int i = 0; i < xmlQ.TrueAnswers.Length; i++)
						{
							q.AddCorrects(xmlQ.TrueAnswers[i]);
						}

						for (int i = 0; i < xmlQ.FalseAnswers.Length; i++)
						{
							q.AddIncorrects(xmlQ.FalseAnswers[i]);
						}

						// DoAnswer is passed as the callback that receives an answer code and its
						// marks.
						string question = q.GetQuestion(this.DoAnswer);

						xw.WriteRaw(question);
					}
				}
			}
		}

		private void DoAnswer(string answerCode, ushort marks)
		{
			// The text stored here is what MarkingResult compares submissions against.
			string answer = Helpers.AnswerOption(answerCode);
			this.answersSB.AppendLine(string.Format("{0}: {1}", this.qNo, answer));
			// Dictionary.Add throws on a repeated number, so InitInputs must clear answers before
			// each regeneration.
			this.answers.Add(this.qNo.ToString(), (answer, marks));
			this.qNo++;
		}

		/// <summary>
		/// Must run before each generation so that the reseeded Random and the reset counters
		/// reproduce the same questions and numbering.
		/// </summary>
		private void InitInputs(uint uid)
		{
			this.random = this.GetRandom(uid);
			this.qNo = 1;
			this.answers.Clear();
			this.answersSB.Clear();
			this.answersSB.AppendLine("AUID: " + uid.ToString());
		}
	}
}
