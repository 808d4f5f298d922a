using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Utilities.CommandLine;
using Utilities.Courses;

using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace Utilities.Courses
{
    class Program
    {
        public static OptionManager options = new OptionManager();

        const string MathJaxURL = "https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.5/latest.js?config=TeX-MML-AM_CHTML";

        const string OPT_TABSIZE = "tabsize";
        const string OPT_SEED = "seed";
        const string OPT_DEBUG = "debug";
        const string OPT_HELP = "help";
        const string OPT_VERSION = "version";
        const string OPT_VALUES = "values";
        const string OPT_HAS_MATHJAX = "hasMathJax";
        const string OPT_HTML_FOLDER = "htmlFolder";
        const string OPT_CS_FOLDER = "csFolder";
        const string OPT_REFERENCE = "reference";

        static void Main(string[] args)
        {
            AddOptions();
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
                Console.WriteLine("{0} version {1}", options.ProgName, Utilities.Build.BuildDate.DateVersion);
                return;
            }
            if (options.IsFlagOptionSet(OPT_VALUES))
            {
                options.Values();
                return;
            }

            if (options.NumberOfArguments == 0)
            {
                options.Usage();
                return;
            }

            bool hasMathJax = options.IsFlagOptionSet(OPT_HAS_MATHJAX);
            string[] refs = options[OPT_REFERENCE].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < options.NumberOfArguments; i++)
            {
                string file = options.GetArgument(i);
                if (File.Exists(file))
                {
                    string ext = Path.GetExtension(file);
                    if (ext.ToLowerInvariant().EndsWith("xml"))
                    {
                        if (ValidateXmlQuestion(file))
                        {
                            ProcessXmlQuestion(file, hasMathJax);
                        }
                    }
                    else if (ext.ToLowerInvariant().EndsWith("cs"))
                    {
                        var qd = GetQuestionDefinition(file, refs);
                        if (qd != null)
                        {
                            string proofHtml = GetHtmlProof(qd, hasMathJax);
                            string folder = options[OPT_HTML_FOLDER];
                            if (!Directory.Exists(folder))
                            {
                                try
                                {
                                    Directory.CreateDirectory(folder);
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine("Cannot create " + folder + ": " + e.Message);
                                    folder = ".";
                                }
                            }
                            File.WriteAllText(Path.ChangeExtension(Path.Combine(folder, Path.GetFileName(file)), "htm"), proofHtml);
                        }
                        else
                        {
                            Console.WriteLine("{0} is not in a format to generate an HTML preview", file);
                        }

                    }

                }
                else
                {
                    Console.WriteLine("File {0} does not exist", file);
                }
            }
        }

        private static bool ValidateXmlQuestion(string f)
        {
            string schemaFile =
             Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Question.xsd");
            ValidateXml vx = new ValidateXml();
            bool rval = vx.Validate(f, schemaFile);
            if (!rval)
            {
                Console.WriteLine("{0}:", f);
                Console.WriteLine(vx.ValidationErrors());
                
            }
            return rval;
        }

        private static void ProcessXmlQuestion(string f, bool hasMathJax)
        {
            XmlSerializer qDefnSerializer = new XmlSerializer(typeof(QuestionType));

            using (MemoryStream memStream = new MemoryStream(File.ReadAllBytes(f)))
            {
                using (XmlTextReader xmlr = new XmlTextReader(memStream))
                {
                    xmlr.XmlResolver = null;

                    QuestionType qDefn = (QuestionType)qDefnSerializer.Deserialize(xmlr);

                    string questionType = "Undefined";
                    bool skipProcessing = false;
                    switch (qDefn.type)
                    {
                        case TypeType.Truth:
                            questionType = "TruthQuestion";
                            if (qDefn.TrueAnswers.Length < 1)
                            {
                                Console.WriteLine("At least one true statement required.");
                                skipProcessing = true;
                            }
                            if (qDefn.FalseAnswers.Length < 4)
                            {
                                Console.WriteLine("At least four false statements required.");
                                skipProcessing = true;
                            }
                            break;
                        case TypeType.Xyz:
                            questionType = "XyzQuestion";
                            if (qDefn.TrueAnswers.Length < 3)
                            {
                                Console.WriteLine("At least three true statements required.");
                                skipProcessing = true;
                            }
                            if (qDefn.FalseAnswers.Length < 3)
                            {
                                Console.WriteLine("At least three false statements required.");
                                skipProcessing = true;
                            }
                            break;
                        case TypeType.WeakXyz:
                            questionType = "WeakXyzQuestion";
                            break;
                    }

                    if (skipProcessing)
                    {
                        return;
                    }

                    if (CheckQuestionParts(qDefn))
                    {

                        string code = GetCode(qDefn, questionType);

                        string folder = options[OPT_CS_FOLDER];
                        if (!Directory.Exists(folder))
                        {
                            try
                            {
                                Directory.CreateDirectory(folder);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("Cannot create " + folder + ": " + e.Message);
                                folder = ".";
                            }
                        }
                        File.WriteAllText(Path.ChangeExtension(Path.Combine(folder, Path.GetFileName(f)), "cs"), code);

                        string proofHtml = GetHtmlProof(qDefn, hasMathJax);
                        folder = options[OPT_HTML_FOLDER];
                        if (!Directory.Exists(folder))
                        {
                            try
                            {
                                Directory.CreateDirectory(folder);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("Cannot create " + folder + ": " + e.Message);
                                folder = ".";
                            }
                        }
                        File.WriteAllText(Path.ChangeExtension(Path.Combine(folder, Path.GetFileName(f)), "htm"), proofHtml);

                    }
                }
            }
        }

        /// <summary>
        /// Get a QuestionType by compiling the supplied source.
        /// </summary>
        /// <param name="sourceFile">The path to the source file that contains the helper function</param>
        /// <returns>The corresponding QuestionType instance</returns>
        public static QuestionType GetQuestionDefinition(string sourceFile, string[] refs)
        {
            QuestionType rval = null;

            string tempDll = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "dll");

            string sourceCode = File.ReadAllText(sourceFile);

            string msgs = CompileSource(sourceCode, tempDll, refs);
            if (string.IsNullOrEmpty(msgs))
            {
                rval = QuestionFromAssembly(tempDll);
            }
            else
            {
                Console.WriteLine("Source cannot be compiled:\n" + msgs);
            }

            return rval;
        }

        private static QuestionType QuestionFromAssembly(string targetAssembly)
        {
            QuestionType rval = null;

            int seed;
            int.TryParse(options[OPT_SEED], out seed);

            // Load the DLL file into the AppDomain.
            Assembly assembly = Assembly.LoadFrom(targetAssembly);

            //Enumerate all the types in the DLL.
            Type[] types = assembly.GetTypes();

            //Loop through the types to find a type that implements the IQHelper interface. 
            foreach (Type currentType in types)
            {
                if (typeof(IQHelper).IsAssignableFrom(currentType))
                {
                    Activator.CreateInstance(currentType);

                    MethodInfo[] qInfos = currentType.GetMethods();

                    foreach (var qInfo in qInfos)
                    {
                        Type qBase = typeof(QuestionBase);
                        if (qInfo.ReturnType == qBase)
                        {
                            object[] questParms = new object[] { new Random(seed), false };
                            object question = qInfo.Invoke(null, questParms);
                            if (question is QuestionBase qb)
                            {
                                rval = Question2QuestionDefinition(qb);
                                break;
                            }
                        }
                    }
                }
            }

            return rval;
        }

        private static string CompileSource(string sourceCode, string targetAssembly, string[] refs)
        {
            var codeProvider = CodeDomProvider.CreateProvider("CSharp");
            var parameters = new CompilerParameters();

            foreach (string asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.Location))
            {
                parameters.ReferencedAssemblies.Add(asm);
            }
            foreach (string r in refs)
            {
                parameters.ReferencedAssemblies.Add(r);
            }

            parameters.GenerateInMemory = false;
            parameters.OutputAssembly = targetAssembly;
            CompilerResults results = codeProvider.CompileAssemblyFromSource(parameters, sourceCode);

            StringBuilder sb = new StringBuilder();

            if (results.Errors.HasErrors)
            {
                foreach (CompilerError err in results.Errors)
                {
                    sb.Append("Line ");
                    sb.Append(err.Line);
                    sb.Append(": ");
                    sb.Append(err.ErrorText);
                    sb.AppendLine();
                }
            }

            return sb.ToString();
        }

        private static QuestionType Question2QuestionDefinition(QuestionBase q)
        {
            QuestionType rval = new QuestionType
            {
                id = q.Id,
                Stem = q.Stem,
                marks = q.Marks,
                showMarks = q.ShowMarks
            };

            // Need this here because we have to run GetQuestion to see if
            // the question writer used the AnswersInConstantWidthFont and
            // AnswersInPreTag properties
            try
            {
                q.GetQuestion(null);
            }
            catch (Exception e)
            {
                Console.WriteLine("{0}", e.Message ?? "");
            }

            rval.type = TypeType.Unknown;
            if (q is TrueFalseQuestion)
            {

                var tq = q as TrueFalseQuestion;
                rval.ansInConstWidthFont = tq.AnswersInConstantWidthFont;
                rval.ansInPreTag = tq.AnswersInPreTag;

                rval.FalseAnswers = new string[tq.FalsePool.Length];
                for (int i = 0; i < tq.FalsePool.Length; i++)
                {
                    rval.FalseAnswers[i] = tq.FalsePool[i];
                }

                rval.TrueAnswers = new string[tq.TruthPool.Length];
                for (int i = 0; i < tq.TruthPool.Length; i++)
                {
                    rval.TrueAnswers[i] = tq.TruthPool[i];
                }

                if (q is TruthQuestion)
                {
                    rval.type = TypeType.Truth;
                }
                else if (q is XyzQuestion)
                {
                    rval.type = TypeType.Xyz;
                }
                else if (q is WeakXyzQuestion)
                {
                    rval.type = TypeType.WeakXyz;
                }

            }
            else if (q is ShortTextQuestion)
            {

                rval.type = TypeType.ShortText;

                var tq = q as ShortTextQuestion;
                rval.TrueAnswers = new string[tq.Answers.Count];
                for (int i = 0; i < tq.Answers.Count; i++)
                {
                    rval.TrueAnswers[i] = tq.Answers[i];
                }
            }
            else if (q is NumericalQuestion)
            {

                rval.type = TypeType.Numerical;

                rval.TrueAnswers = new string[1];
                rval.TrueAnswers[0] = q.ExpectedAnswer();

            }
            else
            {
                rval.TrueAnswers = new string[1];
                rval.TrueAnswers[0] = q.ExpectedAnswer();
            }


            return rval;
        }

        private static string GetHtmlProof(QuestionType qDefn, bool hasMathJax)
        {
            string htmlProof = "";

            if (qDefn == null)
            {
                return htmlProof;
            }

            using (MemoryStream memStream = new MemoryStream())
            {
                using (XmlTextWriter xmlw = new XmlTextWriter(memStream, Encoding.UTF8))
                {

                    xmlw.Formatting = Formatting.Indented;
                    xmlw.Indentation = 3;
                    xmlw.WriteStartDocument();
                    xmlw.WriteComment(string.Format("Data from {0}", qDefn.id));
                    xmlw.WriteStartElement("html");

                    xmlw.WriteStartElement("head");
                    xmlw.WriteStartElement("title");
                    xmlw.WriteString(qDefn.id);
                    xmlw.WriteEndElement();  // title


                    if (hasMathJax)
                    {
                        xmlw.WriteStartElement("script");
                        xmlw.WriteAttributeString("type", "text/javascript");
                        xmlw.WriteAttributeString("async", "async");
                        xmlw.WriteAttributeString("src", MathJaxURL);
                        xmlw.WriteString(" ");
                        xmlw.WriteEndElement(); // script
                    }


                    xmlw.WriteEndElement();  // head
                    xmlw.WriteStartElement("body");

                    xmlw.WriteStartElement("h1");
                    xmlw.WriteString(string.Format("Question {0}", qDefn.id));
                    xmlw.WriteEndElement();  // h1

                    xmlw.WriteStartElement("h2");
                    xmlw.WriteString(string.Format("Type {0} Marks {1}", qDefn.type, qDefn.marks));
                    xmlw.WriteEndElement();  // h2

                    xmlw.WriteStartElement("p");
                    xmlw.WriteRaw(qDefn.Stem);
                    xmlw.WriteEndElement();  // p

                    if (qDefn.TrueAnswers != null)
                    {
                        xmlw.WriteStartElement("h3");
                        xmlw.WriteString("True Answers");
                        xmlw.WriteEndElement();  // h3
                        xmlw.WriteStartElement("ol");
                        for (int i = 0; i < qDefn.TrueAnswers.Length; i++)
                        {
                            xmlw.WriteStartElement("li");
                            WriteAnswer(xmlw, qDefn, qDefn.TrueAnswers[i]);
                            xmlw.WriteEndElement();  // li
                        }
                        xmlw.WriteEndElement();  // ol
                    }

                    if (qDefn.FalseAnswers != null)
                    {
                        xmlw.WriteStartElement("h3");
                        xmlw.WriteString("False Answers");
                        xmlw.WriteEndElement();  // h3
                        xmlw.WriteStartElement("ol");
                        for (int i = 0; i < qDefn.FalseAnswers.Length; i++)
                        {
                            xmlw.WriteStartElement("li");
                            WriteAnswer(xmlw, qDefn, qDefn.FalseAnswers[i]);
                            xmlw.WriteEndElement();  // li
                        }
                        xmlw.WriteEndElement();  // ol
                    }

                    xmlw.WriteEndElement(); // body
                    xmlw.WriteEndElement();  // html
                    xmlw.WriteEndDocument();
                }
                htmlProof = System.Text.Encoding.UTF8.GetString(memStream.ToArray());
            }

            return htmlProof;
        }

        private static void WriteAnswer(XmlTextWriter xmlw, QuestionType qDefn, string ans)
        {
            if (qDefn.ansInConstWidthFont)
            {
                xmlw.WriteStartElement("code");
                xmlw.WriteRaw(ans);
                xmlw.WriteEndElement();
                return;
            }

            if (qDefn.ansInPreTag) {
                xmlw.WriteStartElement("pre");
                xmlw.WriteRaw(ans);
                xmlw.WriteEndElement();
                return;
            }

            xmlw.WriteRaw(ans);

        }

        private static bool CheckQuestionParts(QuestionType qDefn)
        {
            bool rval = true;
            if (!ValidateXMLString(qDefn.Stem))
            {
                rval = false;
            }

            for (int i = 0; i < qDefn.TrueAnswers.Length; i++)
            {
                if (!ValidateXMLString(qDefn.TrueAnswers[i]))
                {
                    rval = false;
                }
            }

            for (int i = 0; i < qDefn.FalseAnswers.Length; i++)
            {
                if (!ValidateXMLString(qDefn.FalseAnswers[i]))
                {
                    rval = false;
                }
            }

            return rval;
        }

        private static bool ValidateXMLString(string s)
        {
            bool rval = true;
            string dummy = string.Format("<_cws_dummy>{0}</_cws_dummy>", s);
            byte[] bytes = Encoding.UTF8.GetBytes(dummy);

            try
            {
                using (MemoryStream memStream = new MemoryStream(bytes))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(memStream);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("String [[{0}]] generated exception [[{1}]]",
                  s, e.Message);
                rval = false;
            }

            return rval;
        }

        private static string GetCode(QuestionType qDefn, string typeString)
        {
            string tabSpaces = GetTabSpaces();
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("//------------------------------------------------------------------------------");
            sb.AppendLine("// <auto-generated>");
            sb.AppendLine("//     This code was generated by a tool.");
            sb.AppendLine("//     Changes to this file may cause incorrect behavior and");
            sb.AppendLine("//     will be lost if the code is regenerated.");
            sb.AppendLine("// </auto-generated>");
            sb.AppendLine("//------------------------------------------------------------------------------");

            sb.AppendLine("using System;");
            sb.AppendLine("namespace Utilities.Courses {");
            sb.AppendLine("public partial class QHelper : IQHelper {");
            sb.AppendLine(string.Format("public static string {0}(Random random, Action<string, ushort> registerAnswer, bool isProof) {{", qDefn.id));
            sb.AppendLine("var q = Quest_" + qDefn.id + "(random, isProof);");
            sb.AppendLine("string rval = q.GetQuestion(registerAnswer);");
            sb.AppendLine("return rval;");
            sb.AppendLine("} // " + qDefn.id);

            sb.AppendLine("public static QuestionBase Quest_" + qDefn.id + "(Random random, bool isProof)");
            sb.AppendLine("{");
            sb.AppendLine(string.Format("var q = new {0}(random, isProof);", typeString));
            sb.AppendLine(string.Format("q.Id = \"{0}\";", qDefn.id));
            sb.AppendLine(string.Format("q.Marks = {0};", qDefn.marks));
            sb.AppendLine(string.Format("q.ShowMarks = {0};", qDefn.showMarks.ToString().ToLower()));

            if (!string.IsNullOrWhiteSpace(qDefn.Stem))
            {
                string tabbedStem = qDefn.Stem.Replace("\"", "\"\"");
                if (!string.IsNullOrEmpty(tabSpaces))
                {
                    tabbedStem = tabbedStem.Replace("\t", tabSpaces);
                }
                sb.AppendLine(string.Format("q.Stem = @\"{0}\";", tabbedStem));
            }

            if (qDefn.ansInConstWidthFont)
            {
                sb.AppendLine("q.AnswersInConstantWidthFont = true;");
            }

            if (qDefn.ansInPreTag)
            {
                sb.AppendLine("q.AnswersInPreTag = true;");
            }

            if (qDefn.htmlEncodeAnswers)
            {
                sb.AppendLine("q.HtmlEncodeAnswers = true;");
            }

            sb.AppendLine("q.AddCorrects(");
            for (int i = 0; i < qDefn.TrueAnswers.Length; i++)
            {
                sb.Append("   @\"");
                string tabbedAnswer = qDefn.TrueAnswers[i].Replace("\"", "\"\"");
                if (!string.IsNullOrEmpty(tabSpaces))
                {
                    tabbedAnswer = tabbedAnswer.Replace("\t", tabSpaces);
                }
                sb.Append(tabbedAnswer);
                sb.Append("\"");
                if (i != qDefn.TrueAnswers.Length - 1)
                {
                    sb.Append(",");
                }
                sb.AppendLine();
            }
            sb.AppendLine(");");

            sb.AppendLine("q.AddIncorrects(");
            for (int i = 0; i < qDefn.FalseAnswers.Length; i++)
            {
                sb.Append("   @\"");
                string tabbedAnswer = qDefn.FalseAnswers[i].Replace("\"", "\"\"");
                if (!string.IsNullOrEmpty(tabSpaces))
                {
                    tabbedAnswer = tabbedAnswer.Replace("\t", tabSpaces);
                }
                sb.Append(tabbedAnswer);
                sb.Append("\"");
                if (i != qDefn.FalseAnswers.Length - 1)
                {
                    sb.Append(",");
                }
                sb.AppendLine();
            }
            sb.AppendLine(");");

            sb.AppendLine("return q;");
            sb.AppendLine(string.Format("}} // Quest_{0}", qDefn.id));
            sb.AppendLine("} // class");
            sb.AppendLine("} // namespace");

            return sb.ToString();
        }

        private static string GetTabSpaces()
        {
            uint tabSize = uint.Parse(options[OPT_TABSIZE]);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tabSize; i++)
            {
                sb.Append(" ");
            }
            return sb.ToString();
        }


        /// <summary>
        /// Add options specific to this application.
        /// </summary>
        public static void AddOptions()
        {
            options.UsageString = "[options] xmlQ1 xmlQ2 xmlQ3 ...";
            options.AddValue(OPT_TABSIZE, "tab size", "0", "int");
            options.AddValue(OPT_SEED, OPT_SEED, "0", "int");
            options.AddValue(OPT_REFERENCE, "colon-separated assembly references", "", "list");
            options.AddFlag(OPT_HAS_MATHJAX, "has MathJax equations");
            options.AddValue(OPT_HTML_FOLDER, "output HTML to this folder", ".", "folder");
            options.AddValue(OPT_CS_FOLDER, "output C# source to this folder", ".", "folder");
            options.AddFlag(OPT_HELP, "print this option summary");
            options.AddFlag(OPT_VERSION, "print the version");
            options.AddFlag(OPT_VALUES, "print the current values of options");
            options.AddProtectedFlag(OPT_DEBUG, "print out debugging information");
        }


    }
}
