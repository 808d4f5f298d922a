/*
 * Builds a zip named after quizId holding a QTI 2.1 package: each html file becomes one
 * assessmentItem, each compiled .cs file yields up to qVariants question items, and assessment.xml
 * plus imsmanifest.xml tie them together. CreateQti collects item ids into sections while it
 * writes the items, then builds both the manifest resources and the test from those same sections.
 * As a result, every item entry, test reference and manifest entry uses one id and the href from
 * ItemHref. Every entry except the manifest is written through WriteEntry with a writer callback,
 * and question items are assembled from StartItem, WriteOutcome, WriteHtml and WriteCompare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;

namespace Utilities.Courses.Qti21
{
    /// <summary>
    /// Writes a QTI 2.1 content package: one assessmentItem per html file and per
    /// question variant of each .cs file, the assessmentTest listing them and the imsmanifest.xml
    /// </summary>
    public static class Processor
    {
        /// <summary>
        /// Name of the manifest entry; XmlSerializer writes manifestType straight into it rather
        /// than through WriteEntry.
        /// </summary>
        public const string ImsManifestFile = "imsmanifest.xml";
        public const string AssessmentTestFile = "assessment.xml";
        public const string QtiNamespace = "http://www.imsglobal.org/xsd/imsqti_v2p1";
        public const string ItemResourceType = "imsqti_item_xmlv2p1";
        public const string TestResourceType = "imsqti_test_xmlv2p1";

        /// <summary>
        /// Any exception from reading, compiling or writing is caught at the end and only printed,
        /// so failure shows on the console alone. FileMode.Create replaces an existing zip of the
        /// same name.
        /// </summary>
        public static void CreateQti(List<string> htmlFiles
            , List<string> csFiles
            , string[] refs
            , int qVariants
            , string quizName, string quizId)
        {
            // Each key becomes an assessmentSection identifier; each value holds that section's
            // item ids in the order they were written.
            var resources = new List<resourceType>();
            var sections = new List<KeyValuePair<string, List<string>>>();

            try
            {
                // Path.ChangeExtension replaces only the last extension: "week3" gives
                // "week3.zip", and "quiz.v2" gives "quiz.zip".
                using (FileStream zipToOpen = new FileStream(Path.ChangeExtension(quizId, ".zip"), FileMode.Create))
                using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                {
                    var htmlItems = new List<string>();
                    foreach (var file in htmlFiles)
                    {
                        // The item id is the bare file name, so two html files with the same name
                        // in different folders get the same id and entry name.
                        var id = Path.GetFileNameWithoutExtension(file);
                        WriteEntry(archive, ItemHref(id), w => WriteHtmlItem(w, id, File.ReadAllText(file)));
                        htmlItems.Add(id);
                    }
                    // An empty html list adds no section, so the test never holds an empty -html
                    // section.
                    if (htmlItems.Count > 0)
                        sections.Add(new KeyValuePair<string, List<string>>(quizId + "-html", htmlItems));

                    for (int i = 0; i < csFiles.Count; i++)
                    {
                        var filename = Path.GetFileNameWithoutExtension(csFiles[i]);
                        // A source whose assembly comes back null is skipped, but i still
                        // advances, so later question ids keep their index in csFiles and the
                        // numbering has a gap.
                        var asm = Helpers.AssemblyFromSource(csFiles[i], refs);
                        if (asm == null)
                            continue;

                        var variants = new List<string>();
                        for (int v = 0; v < qVariants; v++)
                        {
                            // A null question for variant v prints a message and stops this file's
                            // variants; the variants already written stay in the section.
                            var q = Helpers.QuestionFromAssembly(asm, v);
                            if (q == null)
                            {
                                Console.WriteLine("Could not find a question in " + filename + ".");
                                break;
                            }
                            // For example, quizId "w3", file index 2 and variant 1 give
                            // "w3-q0002-v1"; the section key below is the same without the -v
                            // part.
                            var id = string.Format("{0}-q{1:0000}-v{2}", quizId, i, v);
                            WriteEntry(archive, ItemHref(id), w => WriteQuestionItem(w, id, q));
                            variants.Add(id);
                        }
                        if (variants.Count > 0)
                            sections.Add(new KeyValuePair<string, List<string>>(string.Format("{0}-q{1:0000}", quizId, i), variants));
                    }

                    // Resources follow section order and are built only from ids whose entries
                    // were written, so each item resource matches a zip entry.
                    var dependencies = new List<dependencyType>();
                    foreach (var section in sections)
                    {
                        foreach (var id in section.Value)
                        {
                            resources.Add(new resourceType()
                            {
                                identifier = id,
                                type = ItemResourceType,
                                href = ItemHref(id),
                                file = new fileType() { href = ItemHref(id) }
                            });
                            dependencies.Add(new dependencyType() { identifierref = id });
                        }
                    }
                    // the test comes first in the manifest and depends on every item
                    resources.Insert(0, new resourceType()
                    {
                        identifier = quizId,
                        type = TestResourceType,
                        href = AssessmentTestFile,
                        file = new fileType() { href = AssessmentTestFile },
                        dependency = dependencies.ToArray()
                    });
                    // The test is written last, once sections is complete, and it lists the same
                    // ids the manifest depends on.
                    WriteEntry(archive, AssessmentTestFile, w => WriteTest(w, quizId, quizName, sections));

                    var manifest = new manifestType()
                    {
                        identifier = quizId + "-manifest",
                        resources = resources.ToArray()
                    };
                    using (var stream = archive.CreateEntry(ImsManifestFile, CompressionLevel.Fastest).Open())
                    {
                        new XmlSerializer(typeof(manifestType)).Serialize(stream, manifest);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception seen: " + ex.Message);
            }
        }

        /// <summary>
        /// This one path serves as the zip entry name, the manifest resource and file hrefs, and
        /// each assessmentItemRef href, so changing it here keeps all four in step.
        /// </summary>
        static string ItemHref(string id)
        {
            return "items/" + id + ".xml";
        }

        /// <summary>
        /// The inner using disposes the XmlWriter before the entry stream, so buffered output is
        /// flushed into the entry before it closes. WriteEndDocument also closes any element the
        /// callback left open.
        /// </summary>
        static void WriteEntry(ZipArchive archive, string name, Action<XmlWriter> write)
        {
            using (var stream = archive.CreateEntry(name, CompressionLevel.Fastest).Open())
            using (var w = XmlWriter.Create(stream, new XmlWriterSettings() { Indent = true }))
            {
                w.WriteStartDocument();
                write(w);
                w.WriteEndDocument();
            }
        }

        /// <summary>
        /// Writes one linear testPart with sections in list order. Child elements are written
        /// without a namespace argument, so they take the root's QTI default namespace.
        /// </summary>
        static void WriteTest(XmlWriter w, string quizId, string quizName, List<KeyValuePair<string, List<string>>> sections)
        {
            w.WriteStartElement("assessmentTest", QtiNamespace);
            w.WriteAttributeString("identifier", quizId);
            w.WriteAttributeString("title", quizName);
            w.WriteStartElement("testPart");
            w.WriteAttributeString("identifier", "part1");
            w.WriteAttributeString("navigationMode", "linear");
            w.WriteAttributeString("submissionMode", "individual");
            foreach (var section in sections)
            {
                w.WriteStartElement("assessmentSection");
                w.WriteAttributeString("identifier", section.Key);
                w.WriteAttributeString("title", section.Key);
                w.WriteAttributeString("visible", "true");
                // each question file gives one of its variants to each student
                w.WriteStartElement("selection");
                // The html section selects all of its items, so 3 html files give select="3". Only
                // that section's key can end in -html, because question keys end in -q and four
                // digits.
                w.WriteAttributeString("select", section.Key.EndsWith("-html") ? section.Value.Count.ToString() : "1");
                w.WriteEndElement();
                foreach (var id in section.Value)
                {
                    w.WriteStartElement("assessmentItemRef");
                    w.WriteAttributeString("identifier", id);
                    w.WriteAttributeString("href", ItemHref(id));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }

        /// <summary>
        /// Opens assessmentItem and leaves it open; the caller writes the declarations and body and
        /// then closes it. A null title falls back to the id.
        /// </summary>
        static void StartItem(XmlWriter w, string id, string title)
        {
            w.WriteStartElement("assessmentItem", QtiNamespace);
            w.WriteAttributeString("identifier", id);
            w.WriteAttributeString("title", title ?? id);
            w.WriteAttributeString("adaptive", "false");
            w.WriteAttributeString("timeDependent", "false");
        }

        /// <summary>
        /// SCORE starts at 0, so it stays 0 unless response processing sets it.
        /// </summary>
        static void WriteOutcome(XmlWriter w)
        {
            w.WriteStartElement("outcomeDeclaration");
            w.WriteAttributeString("identifier", "SCORE");
            w.WriteAttributeString("cardinality", "single");
            w.WriteAttributeString("baseType", "float");
            w.WriteStartElement("defaultValue");
            w.WriteElementString("value", "0");
            w.WriteEndElement();
            w.WriteEndElement();
        }

        /// <summary>
        /// html that is well-formed goes into the item body as markup, any other as text
        /// </summary>
        static void WriteHtml(XmlWriter w, string html)
        {
            w.WriteStartElement("div");
            // Reading the whole string is only a well-formedness check as an XML fragment.
            // Entities HTML has and XML lacks, such as &nbsp;, or unclosed tags like <br> make it
            // throw, and the html then goes in escaped as literal text instead of corrupting the
            // item.
            try
            {
                var settings = new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Fragment, DtdProcessing = DtdProcessing.Ignore };
                using (var r = XmlReader.Create(new StringReader(html), settings))
                {
                    while (r.Read()) { }
                }
                // Raw markup carries no namespace of its own, so its tags land in the item's QTI
                // default namespace.
                w.WriteRaw(html);
            }
            catch (XmlException)
            {
                w.WriteString(html);
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// An html item has no responseDeclaration or responseProcessing, so it only presents
        /// content and its SCORE stays at the default 0.
        /// </summary>
        static void WriteHtmlItem(XmlWriter w, string id, string html)
        {
            StartItem(w, id, id);
            WriteOutcome(w);
            w.WriteStartElement("itemBody");
            WriteHtml(w, html);
            w.WriteEndElement();
            w.WriteEndElement();
        }

        static void WriteQuestionItem(XmlWriter w, string id, QuestionBase q)
        {
            // GetQuestion's return value is discarded; the call runs before Stem, GetXyz,
            // ExpectedAnswerCode or the choice lists are read.
            if (q is TrueFalseQuestion)
            {
                (q as TrueFalseQuestion).GetQuestion();
            }

            // For XyzQuestionBase, the text from GetXyz replaces Stem as the item body.
            var text = q.Stem;
            if (q is XyzQuestionBase) { text = (q as XyzQuestionBase).GetXyz(); }

            StartItem(w, id, q.Id);

            // True/false responses are choice identifiers, numerical ones are floats, and every
            // other type is a string.
            string baseType = q is TrueFalseQuestion ? "identifier" : q is NumericalQuestion ? "float" : "string";
            w.WriteStartElement("responseDeclaration");
            w.WriteAttributeString("identifier", "RESPONSE");
            w.WriteAttributeString("cardinality", "single");
            w.WriteAttributeString("baseType", baseType);
            w.WriteStartElement("correctResponse");
            // The correct value is C plus the answer code, so code 3 gives "C3", the fourth
            // simpleChoice written below.
            if (q is TrueFalseQuestion)
                w.WriteElementString("value", "C" + (q as TrueFalseQuestion).ExpectedAnswerCode);
            else
                w.WriteElementString("value", q.ExpectedAnswer());
            w.WriteEndElement();
            w.WriteEndElement();
            WriteOutcome(w);

            w.WriteStartElement("itemBody");
            WriteHtml(w, text);
            if (q is TrueFalseQuestion)
            {
                w.WriteStartElement("choiceInteraction");
                w.WriteAttributeString("responseIdentifier", "RESPONSE");
                w.WriteAttributeString("shuffle", "false");
                w.WriteAttributeString("maxChoices", "1");
                // Exactly five choices, C0 to C4, are written, so the option list read must hold
                // at least five entries. A TrueFalseQuestion that is neither TruthQuestion nor
                // XyzQuestionBase gets five empty choices.
                for (int i = 0; i < 5; ++i)
                {
                    string choice = "";
                    if (q is TruthQuestion)
                        choice = (q as TruthQuestion).AnswerOptions[i];
                    else if (q is XyzQuestionBase)
                        choice = (q as XyzQuestionBase).XyzAnswerList[i];
                    w.WriteStartElement("simpleChoice");
                    w.WriteAttributeString("identifier", "C" + i);
                    w.WriteString(choice);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            else
            {
                // All non-choice types get a single text box, wrapped in a p and bound to
                // RESPONSE.
                w.WriteStartElement("p");
                w.WriteStartElement("textEntryInteraction");
                w.WriteAttributeString("responseIdentifier", "RESPONSE");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();

            // SCORE is set to the question's marks when the response is right
            w.WriteStartElement("responseProcessing");
            w.WriteStartElement("responseCondition");
            w.WriteStartElement("responseIf");
            // A numerical response is right when AnsGTE ≤ response ≤ AnsLTE, with both ends
            // inclusive.
            if (q is NumericalQuestion)
            {
                w.WriteStartElement("and");
                WriteCompare(w, "gte", "float", (q as NumericalQuestion).AnsGTE, null);
                WriteCompare(w, "lte", "float", (q as NumericalQuestion).AnsLTE, null);
                w.WriteEndElement();
            }
            else if (q is ShortTextQuestion)
            {
                // A short-text response is right when it equals any listed answer exactly, letter
                // case included.
                w.WriteStartElement("or");
                foreach (var ans in (q as ShortTextQuestion).Answers)
                    WriteCompare(w, "stringMatch", "string", ans, "true");
                w.WriteEndElement();
            }
            else
            {
                // Any other type is right when RESPONSE matches the correctResponse declared
                // above.
                w.WriteStartElement("match");
                w.WriteStartElement("variable");
                w.WriteAttributeString("identifier", "RESPONSE");
                w.WriteEndElement();
                w.WriteStartElement("correct");
                w.WriteAttributeString("identifier", "RESPONSE");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteStartElement("setOutcomeValue");
            w.WriteAttributeString("identifier", "SCORE");
            w.WriteStartElement("baseValue");
            w.WriteAttributeString("baseType", "float");
            w.WriteString(q.Marks.ToString());
            w.WriteEndElement();
            w.WriteEndElement();
            // These close, in order, responseIf, responseCondition and responseProcessing; the
            // last one closes the assessmentItem opened by StartItem.
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndElement();

            w.WriteEndElement();
        }

        /// <summary>
        /// Writes op(RESPONSE, value) with RESPONSE first, so "gte" means response ≥ value. Passing
        /// null for caseSensitive omits that attribute, as the gte and lte calls do.
        /// </summary>
        static void WriteCompare(XmlWriter w, string op, string baseType, string value, string caseSensitive)
        {
            w.WriteStartElement(op);
            if (caseSensitive != null)
                w.WriteAttributeString("caseSensitive", caseSensitive);
            w.WriteStartElement("variable");
            w.WriteAttributeString("identifier", "RESPONSE");
            w.WriteEndElement();
            w.WriteStartElement("baseValue");
            w.WriteAttributeString("baseType", baseType);
            w.WriteString(value);
            w.WriteEndElement();
            w.WriteEndElement();
        }
    }
}
