/*
 * Builds a QTI 1.2 quiz package as a zip file. It turns the HTML files into a single assessment of
 * text-only items, and turns each C# file into a separate assessment of generated question
 * variants. CreateQti builds every question tree in memory through DoHtml and DoCSharp, then hands
 * them to CreateQtiArchive. That method serializes the trees into staging folders in the current
 * directory, zips them next to a fixed manifest, and then deletes the staging files. Folder names,
 * metadata ids and zip entry names all come from the same quizId-based format strings, so those
 * strings must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using System.IO.Compression;

namespace Utilities.Courses.Qti12
{
    public static class Processor
    {
        /// <summary>
        /// This name is used twice: as the staging path in the current directory and as the zip
        /// entry name.
        /// </summary>
        public const string ImsManifestFile = "imsmanifest.xml";
        /// <summary>
        /// Each staging folder gets its own copy of this file.
        /// </summary>
        public const string AssessmentMetaFile = "assessment_meta.xml";

        #region IMS Manifest

        /// <summary>
        /// Decodes a fixed base64 UTF-8 text and returns it unchanged, so the manifest has no
        /// quiz-specific content.
        /// </summary>
        static string GetImsManifest()
        {
            byte[] b64Bytes = Convert.FromBase64String("PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0iVVRGLTgiPz4KPG1hbmlmZXN0IGlkZW50aWZpZXI9Ik1BTklGRVNUIiB4bWxucz0iaHR0cDovL3d3dy5pbXNnbG9iYWwub3JnL3hzZC9pbXNjcF92MXAxIj4KICAgPG1ldGFkYXRhPgogICA8L21ldGFkYXRhPgogICA8cmVzb3VyY2VzPgogICA8L3Jlc291cmNlcz4KPC9tYW5pZmVzdD4=");
            return Encoding.UTF8.GetString(b64Bytes);
        }

        #endregion IMS Manifest

        #region Assessment Meta

        /// <summary>
        /// returns the assessment meta info filled in with the quiz id and name
        /// </summary>
        /// <returns></returns>
        static string GetAssessmentMetaInfo(string quizId, string quizName)
        {
            // Index 0 of the format receives the id and index 1 the name. Both callers pass a
            // folder name as the id, not the raw quizId.
            byte[] b64Bytes = Convert.FromBase64String("PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0iVVRGLTgiPz4KPHF1aXogaWRlbnRpZmllcj0iezB9IiB4bWxucz0iaHR0cDovL2NhbnZhcy5pbnN0cnVjdHVyZS5jb20veHNkL2NjY3YxcDAiIHhtbG5zOnhzaT0iaHR0cDovL3d3dy53My5vcmcvMjAwMS9YTUxTY2hlbWEtaW5zdGFuY2UiIHhzaTpzY2hlbWFMb2NhdGlvbj0iaHR0cDovL2NhbnZhcy5pbnN0cnVjdHVyZS5jb20veHNkL2NjY3YxcDAgaHR0cHM6Ly9jYW52YXMuaW5zdHJ1Y3R1cmUuY29tL3hzZC9jY2N2MXAwLnhzZCI+CiAgIDx0aXRsZT57MX08L3RpdGxlPgogICA8ZGVzY3JpcHRpb24+PC9kZXNjcmlwdGlvbj4KICAgPHNodWZmbGVfYW5zd2Vycz5mYWxzZTwvc2h1ZmZsZV9hbnN3ZXJzPgogICA8c2NvcmluZ19wb2xpY3k+a2VlcF9oaWdoZXN0PC9zY29yaW5nX3BvbGljeT4KICAgPGhpZGVfcmVzdWx0cz5hbHdheXM8L2hpZGVfcmVzdWx0cz4KICAgPHF1aXpfdHlwZT5hc3NpZ25tZW50PC9xdWl6X3R5cGU+CiAgIDxwb2ludHNfcG9zc2libGU+MC4wPC9wb2ludHNfcG9zc2libGU+CiAgIDxyZXF1aXJlX2xvY2tkb3duX2Jyb3dzZXI+ZmFsc2U8L3JlcXVpcmVfbG9ja2Rvd25fYnJvd3Nlcj4KICAgPHJlcXVpcmVfbG9ja2Rvd25fYnJvd3Nlcl9mb3JfcmVzdWx0cz5mYWxzZTwvcmVxdWlyZV9sb2NrZG93bl9icm93c2VyX2Zvcl9yZXN1bHRzPgogICA8cmVxdWlyZV9sb2NrZG93bl9icm93c2VyX21vbml0b3I+ZmFsc2U8L3JlcXVpcmVfbG9ja2Rvd25fYnJvd3Nlcl9tb25pdG9yPgogICA8bG9ja2Rvd25fYnJvd3Nlcl9tb25pdG9yX2RhdGE+PC9sb2NrZG93bl9icm93c2VyX21vbml0b3JfZGF0YT4KICAgPGFjY2Vzc19jb2RlPjwvYWNjZXNzX2NvZGU+CiAgIDxzaG93X2NvcnJlY3RfYW5zd2Vycz5mYWxzZTwvc2hvd19jb3JyZWN0X2Fuc3dlcnM+CiAgIDxhbm9ueW1vdXNfc3VibWlzc2lvbnM+ZmFsc2U8L2Fub255bW91c19zdWJtaXNzaW9ucz4KICAgPGNvdWxkX2JlX2xvY2tlZD5mYWxzZTwvY291bGRfYmVfbG9ja2VkPgogICA8dGltZV9saW1pdD4xNDQwPC90aW1lX2xpbWl0PgogICA8ZGlzYWJsZV90aW1lcl9hdXRvc3VibWlzc2lvbj5mYWxzZTwvZGlzYWJsZV90aW1lcl9hdXRvc3VibWlzc2lvbj4KICAgPGFsbG93ZWRfYXR0ZW1wdHM+MTwvYWxsb3dlZF9hdHRlbXB0cz4KICAgPG9uZV9xdWVzdGlvbl9hdF9hX3RpbWU+dHJ1ZTwvb25lX3F1ZXN0aW9uX2F0X2FfdGltZT4KICAgPGNhbnRfZ29fYmFjaz50cnVlPC9jYW50X2dvX2JhY2s+CiAgIDxhdmFpbGFibGU+ZmFsc2U8L2F2YWlsYWJsZT4KICAgPG9uZV90aW1lX3Jlc3VsdHM+ZmFsc2U8L29uZV90aW1lX3Jlc3VsdHM+CiAgIDxzaG93X2NvcnJlY3RfYW5zd2Vyc19sYXN0X2F0dGVtcHQ+ZmFsc2U8L3Nob3dfY29ycmVjdF9hbnN3ZXJzX2xhc3RfYXR0ZW1wdD4KICAgPG9ubHlfdmlzaWJsZV90b19vdmVycmlkZXM+ZmFsc2U8L29ubHlfdmlzaWJsZV90b19vdmVycmlkZXM+CiAgIDxtb2R1bGVfbG9ja2VkPmZhbHNlPC9tb2R1bGVfbG9ja2VkPgo8L3F1aXo+Cg==");
            string tpl = Encoding.UTF8.GetString(b64Bytes);
            return string.Format(tpl, quizId, quizName);
        }
        #endregion Assessment Meta
        #region Actual Quiz

        /// <summary>
        /// All question trees are built before anything is written to disk. A failure while reading
        /// or compiling an input therefore stops the run before any staging file exists.
        /// </summary>
        public static void CreateQti(List<string> htmlFiles
            , List<string> csFiles
            , string[] refs
            , int qVariants
            , string quizName, string quizId)
        {
            // An empty HTML list still produces an assessment with zero items, so the archive
            // always contains the "-html" folder.
            var htmlQit = DoHtml(htmlFiles, quizName);
            var csQits = DoCSharp(csFiles, refs, qVariants);

            CreateQtiArchive(quizId, quizName, htmlQit, csQits);

        }

        /// <summary>
        /// Writes the staging layout, zips it, and then removes it. With quizId "quiz7" and two C#
        /// files, the layout is imsmanifest.xml, quiz7-html/assessment_meta.xml,
        /// quiz7-html/quiz7-html.xml, quiz7-q0000/… and quiz7-q0001/…, and the zip is quiz7.zip.
        /// The rest of the run depends on the current directory.
        /// </summary>
        private static void CreateQtiArchive(string quizId, string quizName, questestinteropType htmlQit, List<questestinteropType> csQits)
        {
            try
            {
                // Overwrites any existing imsmanifest.xml in the current directory.
                File.WriteAllText(ImsManifestFile, GetImsManifest());

                // Path.Combine with one argument returns that argument unchanged, so this creates
                // the folder "quizId-html" relative to the current directory.
                Directory.CreateDirectory(Path.Combine(quizId + "-html"));
                string metaFile = Path.Combine(quizId + "-html", AssessmentMetaFile);
                File.WriteAllText(metaFile, GetAssessmentMetaInfo(quizId + "-html", quizName));

                // Path.ChangeExtension treats the last dot as the start of an extension.
                // "quiz7-html" becomes "quiz7-html.xml", but an id such as "q.1" gives folder
                // "q.1-html" and file "q.xml".
                string xmlFile = Path.Combine(quizId + "-html", Path.ChangeExtension(quizId + "-html", ".xml"));
                // One serializer serves every document here, because the HTML and C# assessments
                // share the questestinteropType root.
                var xs = new System.Xml.Serialization.XmlSerializer(typeof(questestinteropType));
                using (TextWriter tw = new StreamWriter(xmlFile))
                {
                    xs.Serialize(tw, htmlQit);
                }

                // The index i matches the qId used for item idents in DoSingleCSharp. The {1:0000}
                // format pads it, so 3 becomes "0003", and an index of 10000 or more prints five
                // digits.
                for (int i = 0; i < csQits.Count; i++)
                {
                    Directory.CreateDirectory(Path.Combine(string.Format("{0}-q{1:0000}", quizId, i)));
                    // Each C# assessment's metadata uses its folder name as both identifier and
                    // title, for example "quiz7-q0000".
                    File.WriteAllText(Path.Combine(string.Format("{0}-q{1:0000}", quizId, i), AssessmentMetaFile),
                        GetAssessmentMetaInfo(string.Format("{0}-q{1:0000}", quizId, i),
                        string.Format("{0}-q{1:0000}", quizId, i)));

                    string xmlFile2 = Path.Combine(string.Format("{0}-q{1:0000}", quizId, i),
                        Path.ChangeExtension(string.Format("{0}-q{1:0000}", quizId, i), ".xml"));
                    using (TextWriter tw = new StreamWriter(xmlFile2))
                    {
                        xs.Serialize(tw, csQits[i]);
                    }
                }

                // Make the zip file and add our tings
                using (FileStream zipToOpen = new FileStream(Path.ChangeExtension(quizId, ".zip"), FileMode.Create))
                {
                    // FileMode.Create truncates an existing zip of the same name. Each entry name
                    // is the relative staging path, so the zip keeps the folder layout.
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        archive.CreateEntryFromFile(ImsManifestFile, ImsManifestFile, CompressionLevel.Fastest);
                        archive.CreateEntryFromFile(metaFile, metaFile, CompressionLevel.Fastest);
                        archive.CreateEntryFromFile(xmlFile, xmlFile, CompressionLevel.Fastest);

                        // The paths are rebuilt with the same format strings as the writing loop.
                        // If the two ever differ, CreateEntryFromFile cannot find the file and
                        // throws.
                        for (int i = 0; i < csQits.Count; i++)
                        {
                            var metaFile2 = Path.Combine(string.Format("{0}-q{1:0000}", quizId, i), AssessmentMetaFile);
                            var xmlFile2 = Path.Combine(string.Format("{0}-q{1:0000}", quizId, i),
                        Path.ChangeExtension(string.Format("{0}-q{1:0000}", quizId, i), ".xml"));

                            archive.CreateEntryFromFile(metaFile2, metaFile2, CompressionLevel.Fastest);
                            archive.CreateEntryFromFile(xmlFile2, xmlFile2, CompressionLevel.Fastest);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // A failure while writing or zipping is only printed. The using blocks have
                // already closed the zip stream, and the cleanup below still runs.
                Console.WriteLine("Exception seen: " + ex.Message);
            }

            // Files are deleted before their folders because Directory.Delete without the
            // recursive flag throws on a non-empty folder. File.Delete ignores a missing file, but
            // Directory.Delete throws on a missing folder. After an early failure, the first such
            // throw ends the cleanup, and later folders stay on disk.
            try
            {
                File.Delete(ImsManifestFile);
                File.Delete(Path.Combine(quizId + "-html", AssessmentMetaFile));
                File.Delete(Path.Combine(quizId + "-html", Path.ChangeExtension(quizId + "-html", ".xml")));
                Directory.Delete(Path.Combine(quizId + "-html"));
                for (int i = 0; i < csQits.Count; i++)
                {
                    File.Delete(Path.Combine(string.Format("{0}-q{1:0000}", quizId, i), AssessmentMetaFile));
                    File.Delete(Path.Combine(string.Format("{0}-q{1:0000}", quizId, i), Path.ChangeExtension(string.Format("{0}-q{1:0000}", quizId, i), ".xml")));
                    Directory.Delete(Path.Combine(string.Format("{0}-q{1:0000}", quizId, i)));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception seen: " + ex.Message);
            }
        }

        /// <summary>
        /// Files are processed in command-line order. Each file's list index becomes its qId, which
        /// appears in item idents and in the "-qNNNN" folder number.
        /// </summary>
        private static List<questestinteropType> DoCSharp(List<string> csFiles, string[] refs, int qVariants)
        {
            List<questestinteropType> ret = new List<questestinteropType>();
            for (int i = 0; i < csFiles.Count; i++)
            {
                var xml = DoSingleCSharp(csFiles[i], refs, qVariants, i);
                ret.Add(xml);
            }
            return ret;
        }

        /// <summary>
        /// Compiles one C# source through Helpers.AssemblyFromSource and builds one assessment of
        /// qVariants items, named after the file ("Ohm.cs" gives "Ohm"). Variants are numbered 0 to
        /// qVariants-1. A count of 0 gives an empty section, and a negative count makes the array
        /// allocation throw OverflowException.
        /// </summary>
        private static questestinteropType DoSingleCSharp(string csfile, string[] refs, int qVariants, int qId)
        {
            var filename = Path.GetFileNameWithoutExtension(Path.GetFileName(csfile));
            var asm = Helpers.AssemblyFromSource(csfile, refs);

            var ret = new questestinteropType();
            ret.assessment = new assessmentType();
            ret.assessment.section = new sectionType();
            ret.assessment.ident = filename;
            ret.assessment.title = filename;
            // An empty array rather than null, matching the HTML assessment built in DoHtml.
            ret.assessment.qtimetadata = new qtimetadatafieldType[0];

            sectionType st = ret.assessment.section;
            st.ident = "root_section";
            st.item = new itemType[qVariants];
            for (int v = 0; v < qVariants; v++)
            {
                st.item[v] = new itemType();
                // The item is created here and filled in place by DoQuestionVariant. Its return
                // value is not used.
                DoQuestionVariant(asm, qId, st.item[v], v, filename);
            }
            return ret;
        }

        /// <summary>
        /// Fills thisItem from the question that Helpers.QuestionFromAssembly returns for this
        /// variant. The concrete question type chooses the metadata type, the response element and
        /// the scoring rules. If no question comes back, the item is left with every member null
        /// and still sits in the section.
        /// </summary>
        private static int DoQuestionVariant(
            string asm,
            int qId,
            itemType thisItem,
            int variantId,
            string filename)
        {
            var q = Helpers.QuestionFromAssembly(asm, variantId);
            if (q == null)
            {
                Console.WriteLine("Could not find a question in " + filename + ".");
                return variantId;
            }

            // The return value is discarded. The call runs before Stem, the answer lists and
            // ExpectedAnswerCode are read below.
            if (q is TrueFalseQuestion)
            {
                (q as TrueFalseQuestion).GetQuestion();
            }

            var text = q.Stem;
            // For XyzQuestionBase questions, the output of GetXyz replaces the stem as the HTML
            // item text.
            if (q is XyzQuestionBase) { text = (q as XyzQuestionBase).GetXyz(); }
            
            thisItem.itemmetadata = new itemmetadataType();
            // Two fields are always written: question_type and points_possible. A question of a
            // type other than the three tested here gets a null question_type entry.
            thisItem.itemmetadata.qtimetadata = new qtimetadatafieldType[2];
            for (int j = 0; j < 2; ++j)
                thisItem.itemmetadata.qtimetadata[j] = new qtimetadatafieldType();
            thisItem.itemmetadata.qtimetadata[0].fieldlabel = "question_type";
            if (q is TrueFalseQuestion)
                thisItem.itemmetadata.qtimetadata[0].fieldentry = "multiple_choice_question";
            else if (q is NumericalQuestion)
                thisItem.itemmetadata.qtimetadata[0].fieldentry = "numerical_question";
            else if (q is ShortTextQuestion)
                thisItem.itemmetadata.qtimetadata[0].fieldentry = "short_answer_question";
            thisItem.itemmetadata.qtimetadata[1].fieldlabel = "points_possible";
            thisItem.itemmetadata.qtimetadata[1].fieldentry = q.Marks.ToString();

            // Item idents combine file index and variant, so file 2, variant 7 gives "2-7". This
            // keeps them distinct across every C# assessment in one run.
            thisItem.ident = string.Format("{0}-{1}", qId, variantId);
            thisItem.title = q.Id;
            thisItem.presentation = new presentationType();
            thisItem.presentation.material = new materialType();
            thisItem.presentation.material.mattext = new mattextType();
            thisItem.presentation.material.mattext.texttype = "text/html";
            thisItem.presentation.material.mattext.Value = text;

            // A true/false question always renders five choices, and the answer list it reads from
            // must hold at least five entries. A TrueFalseQuestion that is neither a TruthQuestion
            // nor an XyzQuestionBase gets five empty choice texts.
            if (q is TrueFalseQuestion)
            {
                thisItem.presentation.response_lid = new response_lidType();
                thisItem.presentation.response_lid.ident = "response1";
                thisItem.presentation.response_lid.rcardinality = "Single";
                thisItem.presentation.response_lid.render_choice = new render_choiceType[5];
                string quotedText;
                for (int i = 0; i < 5; ++i)
                {
                    quotedText = "";
                    if (q is TruthQuestion)
                        quotedText = (q as TruthQuestion).AnswerOptions[i];
                    else if (q is XyzQuestionBase)
                        quotedText = (q as XyzQuestionBase).XyzAnswerList[i];
                    thisItem.presentation.response_lid.render_choice[i] = new render_choiceType();
                    thisItem.presentation.response_lid.render_choice[i].response_label = new response_labelType();
                    // Choice idents are offset by 1000 per variant. Variant 3 gives "3000" to
                    // "3004", so idents stay distinct across variants within an item set.
                    thisItem.presentation.response_lid.render_choice[i].response_label.ident = (1000 * variantId + i).ToString();
                    thisItem.presentation.response_lid.render_choice[i].response_label.material = new materialType();
                    thisItem.presentation.response_lid.render_choice[i].response_label.material.mattext = new mattextType();
                    thisItem.presentation.response_lid.render_choice[i].response_label.material.mattext.texttype = "text/html";
                    thisItem.presentation.response_lid.render_choice[i].response_label.material.mattext.Value = quotedText;
                }
                // The correct choice uses the same offset. For variant 3 with ExpectedAnswerCode
                // 2, the answer is "3002", which is the third rendered choice.
                String strReturnAns = (1000 * variantId + (q as TrueFalseQuestion).ExpectedAnswerCode).ToString();
                thisItem.resprocessing = new resprocessingType();
                thisItem.resprocessing.outcomes = new outcomesType();
                thisItem.resprocessing.outcomes.decvar = new decvarType();
                // Each scored type declares a SCORE variable from 0 to 100. A matching condition
                // sets SCORE to 100, and "No" for continue stops response processing after that
                // condition.
                thisItem.resprocessing.outcomes.decvar.maxvalue = "100";
                thisItem.resprocessing.outcomes.decvar.minvalue = "0";
                thisItem.resprocessing.outcomes.decvar.varname = "SCORE";
                thisItem.resprocessing.outcomes.decvar.vartype = "Decimal";
                thisItem.resprocessing.respcondition = new respconditionType();
                thisItem.resprocessing.respcondition.@continue = "No";
                thisItem.resprocessing.respcondition.conditionvar = new conditionvarType();
                // The single element name is left at its default, the first enum member varequal,
                // so the condition serializes as varequal on response1.
                thisItem.resprocessing.respcondition.conditionvar.ItemsElementName = new ItemsChoiceType[1];
                thisItem.resprocessing.respcondition.conditionvar.Items = new varType[1];
                thisItem.resprocessing.respcondition.conditionvar.Items[0] = new varType();
                thisItem.resprocessing.respcondition.conditionvar.Items[0].respident = "response1";
                thisItem.resprocessing.respcondition.conditionvar.Items[0].Value = strReturnAns;
                thisItem.resprocessing.respcondition.setvar = new setvarType();
                thisItem.resprocessing.respcondition.setvar.action = "Set";
                thisItem.resprocessing.respcondition.setvar.varname = "SCORE";
                thisItem.resprocessing.respcondition.setvar.Value = "100";
            }
            else if (q is NumericalQuestion)
            {
                thisItem.presentation.response_str = new response_strType();
                thisItem.presentation.response_str.ident = "response1";
                thisItem.presentation.response_str.rcardinality = "Single";
                thisItem.presentation.response_str.render_fib = new render_fibType();
                thisItem.presentation.response_str.render_fib.fibtype = "Decimal";
                thisItem.presentation.response_str.render_fib.response_label = new response_labelType();
                thisItem.presentation.response_str.render_fib.response_label.ident = "answer1";
                thisItem.resprocessing = new resprocessingType();
                thisItem.resprocessing.outcomes = new outcomesType();
                thisItem.resprocessing.outcomes.decvar = new decvarType();
                thisItem.resprocessing.outcomes.decvar.maxvalue = "100";
                thisItem.resprocessing.outcomes.decvar.minvalue = "0";
                thisItem.resprocessing.outcomes.decvar.varname = "SCORE";
                thisItem.resprocessing.outcomes.decvar.vartype = "Decimal";
                thisItem.resprocessing.respcondition = new respconditionType();
                thisItem.resprocessing.respcondition.@continue = "No";
                thisItem.resprocessing.respcondition.conditionvar = new conditionvarType();
                // The element-name array and the Items array are paired by index, so they must
                // keep the same length and order. Here the pair brackets the accepted answer, so
                // AnsGTE "9.5" with AnsLTE "10.5" covers 10.
                thisItem.resprocessing.respcondition.conditionvar.ItemsElementName = new ItemsChoiceType[2];
                thisItem.resprocessing.respcondition.conditionvar.ItemsElementName[0] = ItemsChoiceType.vargte;
                thisItem.resprocessing.respcondition.conditionvar.ItemsElementName[1] = ItemsChoiceType.varlte;
                thisItem.resprocessing.respcondition.conditionvar.Items = new varType[2];
                thisItem.resprocessing.respcondition.conditionvar.Items[0] = new varType();
                thisItem.resprocessing.respcondition.conditionvar.Items[0].respident = "response1";
                // AnsGTE and AnsLTE are copied as strings, so their text goes into the XML exactly
                // as the question formats it.
                thisItem.resprocessing.respcondition.conditionvar.Items[0].Value = (q as NumericalQuestion).AnsGTE;
                thisItem.resprocessing.respcondition.conditionvar.Items[1] = new varType();
                thisItem.resprocessing.respcondition.conditionvar.Items[1].respident = "response1";
                thisItem.resprocessing.respcondition.conditionvar.Items[1].Value = (q as NumericalQuestion).AnsLTE;
                thisItem.resprocessing.respcondition.setvar = new setvarType();
                thisItem.resprocessing.respcondition.setvar.action = "Set";
                thisItem.resprocessing.respcondition.setvar.varname = "SCORE";
                thisItem.resprocessing.respcondition.setvar.Value = "100";
            }
            else if (q is ShortTextQuestion)
            {
                thisItem.presentation.response_str = new response_strType();
                thisItem.presentation.response_str.ident = "response1";
                thisItem.presentation.response_str.rcardinality = "Single";
                thisItem.presentation.response_str.render_fib = new render_fibType();
                thisItem.presentation.response_str.render_fib.response_label = new response_labelType();
                thisItem.presentation.response_str.render_fib.response_label.ident = "answer1";
                // Only short-answer labels set rshuffle. The numerical branch leaves it unset.
                thisItem.presentation.response_str.render_fib.response_label.rshuffle = "No";
                thisItem.resprocessing = new resprocessingType();
                thisItem.resprocessing.outcomes = new outcomesType();
                thisItem.resprocessing.outcomes.decvar = new decvarType();
                thisItem.resprocessing.outcomes.decvar.maxvalue = "100";
                thisItem.resprocessing.outcomes.decvar.minvalue = "0";
                thisItem.resprocessing.outcomes.decvar.varname = "SCORE";
                thisItem.resprocessing.outcomes.decvar.vartype = "Decimal";
                thisItem.resprocessing.respcondition = new respconditionType();
                thisItem.resprocessing.respcondition.@continue = "No";
                thisItem.resprocessing.respcondition.conditionvar = new conditionvarType();
                // Each accepted answer becomes one varequal condition. Three answers give three
                // conditions, and an empty list gives empty arrays and therefore no condition.
                List<string> ans = (q as ShortTextQuestion).Answers;
                thisItem.resprocessing.respcondition.conditionvar.Items = new varType[ans.Count];
                thisItem.resprocessing.respcondition.conditionvar.ItemsElementName = new ItemsChoiceType[ans.Count];
                for (int j = 0; j < ans.Count; ++j)
                {
                    thisItem.resprocessing.respcondition.conditionvar.ItemsElementName[j] = ItemsChoiceType.varequal;
                    thisItem.resprocessing.respcondition.conditionvar.Items[j] = new varType()
                    {
                        respident = "response1",
                        Value = ans[j]
                    };
                }
                thisItem.resprocessing.respcondition.setvar = new setvarType();
                thisItem.resprocessing.respcondition.setvar.action = "Set";
                thisItem.resprocessing.respcondition.setvar.varname = "SCORE";
                thisItem.resprocessing.respcondition.setvar.Value = "100";
            }

            return variantId;
        }

        #endregion Actual Quiz

        #region Just HTML

        /// <summary>
        /// Builds the single HTML assessment, using quizName as both ident and title. There is one
        /// item per file, in list order, and the index counter places each item into a section
        /// array sized to the list.
        /// </summary>
        private static questestinteropType DoHtml(List<string> htmlFiles, string quizName)
        {
            var doc = new questestinteropType();
            doc.assessment = new assessmentType();
            doc.assessment.section = new sectionType();
            doc.assessment.ident = quizName;
            doc.assessment.title = quizName;
            doc.assessment.qtimetadata = new qtimetadatafieldType[0];

            sectionType st = doc.assessment.section;
            st.ident = "root_section";
            st.item = new itemType[htmlFiles.Count];
            int itemIdx = 0;

            foreach (var file in htmlFiles)
            {
                DoSingleHtml(file, st, itemIdx);
                itemIdx += 1;
            }

            return doc;
        }

        /// <summary>
        /// The whole file content becomes the item's HTML text as a text-only question worth 0
        /// points with no response processing. The ident and title come from the base name, so
        /// "a/intro.html" and "b/intro.html" both get "intro".
        /// </summary>
        private static void DoSingleHtml(string fileName, sectionType rootSection, int itemIndex)
        {
            var text = System.IO.File.ReadAllText(fileName);
            var filename = Path.GetFileNameWithoutExtension(Path.GetFileName(fileName));

            rootSection.item[itemIndex] = new itemType()
            {
                ident = filename,
                title = filename,
                itemmetadata = new itemmetadataType()
                {
                    qtimetadata = new qtimetadatafieldType[]
                    {
                        new qtimetadatafieldType()
                        {
                            fieldlabel = "question_type",
                            fieldentry = "text_only_question"
                        },
                        new qtimetadatafieldType()
                        {
                            fieldlabel = "points_possible",
                            fieldentry = "0"
                        }
                    }
                },
                presentation = new presentationType()
                {
                    material = new materialType()
                    {
                        mattext = new mattextType()
                        {
                            texttype = "text/html",
                            Value = text
                        }
                    }
                }
            };
        }

        #endregion Just HTML
    }
}
