/*
 * Turns one XML-well-formed HTML template into one paper plus an answer file. Elements whose class
 * is exactly cws_code_q get their text replaced by the result of a "$" code word or a library
 * method call. Elements with class cws_code_a get the same treatment in proof mode and are emptied
 * otherwise. The paper ID string is built from the checksummed ID, written in the letters A to E,
 * and it names both the .html output and the .txt answer file. Library methods record answers
 * through a delegate bound to an AnswerWriter, which exists only while ProcessTemplateHTML runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml;
using Utilities.Extensions;

namespace Utilities.Courses
{
    public class TemplateProcessor
    {
        /// <summary>
        /// Stays null until ProcessTemplateHTML opens the answer file, so GetExecResult can bind
        /// its Write method only during that call.
        /// </summary>
        private AnswerWriter answerWriter = null;
        private readonly uint idQuestionsCount;

        /// <summary>
        /// Letter k stands for digit k, and 'A' also serves as the padding character.
        /// </summary>
        private readonly static char[] BASE5ALPHABET = new char[] { 'A', 'B', 'C', 'D', 'E' };

        private readonly uint uniqueId;
        private readonly uint checksummedUniqueId;
        private readonly string checksummedUniqueIdStr;

        private readonly bool suppressAttribution;

        private readonly Random random;
        private readonly bool isProof;

        private readonly string htmlFolder;
        private readonly string answerFolder;

        private readonly Type globalType;
        /// <summary>
        /// Remains null when no library type was found, and GetExecResult then never reaches it.
        /// </summary>
        private readonly dynamic globalInstance;

        public TemplateProcessor(uint uniqueId, string libFile, bool isProof, bool suppressAttribution, uint idQuestionsCount, string htmlFolder, string answerFolder)
        {
            this.idQuestionsCount = idQuestionsCount;
            this.uniqueId = uniqueId;
            this.checksummedUniqueId = uniqueId.WithChecksum();
            this.isProof = isProof;
            this.suppressAttribution = suppressAttribution;

            // PadLeft only lengthens the string: with idQuestionsCount 6, a three-letter value
            // becomes "AAA" plus those letters, while a longer value keeps its full length.
            this.checksummedUniqueIdStr = checksummedUniqueId.ToBaseX(BASE5ALPHABET).PadLeft((int)idQuestionsCount, BASE5ALPHABET[0]);

            // since checksummedUniqueIdStr always needs at least one char, use legacy embed if idQuestionsCount == 0
            if (idQuestionsCount == 0)
            {
                // With a count of zero, a checksummed value of 1234 becomes "00001234".
                checksummedUniqueIdStr = checksummedUniqueId.ToString("D8");
            }

            // The same ID in the same year always gives the same random sequence, so regenerating
            // a paper reproduces its questions. The uint-to-int cast can yield a negative seed for
            // large IDs.
            this.random = new Random((int)uniqueId + DateTime.Now.Year);

            this.htmlFolder = htmlFolder;
            // If the folder cannot be created, output falls back to the current directory and
            // processing continues.
            if (!Directory.Exists(this.htmlFolder))
            {
                try
                {
                    Directory.CreateDirectory(this.htmlFolder);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Cannot create " + this.htmlFolder + ": " + ex.Message);
                    this.htmlFolder = ".";
                }
            }

            this.answerFolder = answerFolder;
            if (!Directory.Exists(this.answerFolder))
            {
                try
                {
                    Directory.CreateDirectory(this.answerFolder);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Cannot create " + this.answerFolder + ": " + ex.Message);
                    this.answerFolder = ".";
                }
            }

            // Without a library type, only "$" code words produce results, and every other code
            // block becomes "UNDEFINED".
            this.globalType = GetGlobalType(libFile);
            if (this.globalType != null)
            {
                this.globalInstance = Activator.CreateInstance(this.globalType);
            }
        }

        public string PaperId
        {
            get { return checksummedUniqueIdStr; }
        }

        public void ProcessTemplateHTML(string templateFile)
        {
            var doc = new XmlDocument();
            doc.Load(templateFile);
            var docEl = doc.DocumentElement;

            // Both files are named by the paper ID string, for example folder/ABCDE.html and
            // answers/ABCDE.txt, and existing files are overwritten.
            var outputFile = Path.ChangeExtension(Path.Combine(this.htmlFolder, this.checksummedUniqueIdStr), "html");
            using (var answerFile = new StreamWriter(Path.ChangeExtension(Path.Combine(this.answerFolder, this.checksummedUniqueIdStr), "txt")))
            {
                this.answerWriter = new AnswerWriter(answerFile);
                if (this.idQuestionsCount > 0)
                {
                    // Writes one answer line per ID character, holding 1 shifted left by that
                    // letter's digit with mark 0: 'A' gives 1, 'C' gives 4 and 'E' gives 16. These
                    // take the first answer numbers, ahead of any question answers.
                    foreach (var c in checksummedUniqueIdStr)
                    {
                        var n = c - BASE5ALPHABET[0];
                        var m = 1 << n;
                        this.answerWriter.Write(m.ToString(), 0);
                    }
                }

                // get question code blocks
                var qCodeNodes = docEl.SelectNodes(string.Format("//*[@class='{0}']", "cws_code_q"));
                // The class attribute must equal cws_code_q exactly. The result is assigned as
                // InnerXml, so it must be a well-formed fragment; on any exception the node keeps
                // its original text.
                foreach (XmlNode qCodeNode in qCodeNodes)
                {
                    string result = "";
                    string code = "";

                    try
                    {
                        // The decoded, trimmed text is the "$" word or method name that
                        // GetExecResult looks up.
                        code = HttpUtility.HtmlDecode(qCodeNode.InnerText.Trim());
                        result = this.GetExecResult(code);
                        qCodeNode.InnerXml = result;
                    }
                    catch (Exception ex)
                    {
                        PrintDiagnostics(ex, code, result);
                    }
                }

                // get answer code blocks
                var aCodeNodes = docEl.SelectNodes(string.Format("//*[@class='{0}']", "cws_code_a"));
                foreach (XmlNode aCodeNode in aCodeNodes)
                {
                    if (isProof)
                    {
                        string result = "";
                        string code = "";

                        try
                        {
                            code = HttpUtility.HtmlDecode(aCodeNode.InnerText.Trim());
                            result = this.GetExecResult(code);
                            aCodeNode.InnerXml = result;
                        }
                        catch (Exception ex)
                        {
                            PrintDiagnostics(ex, code, result);
                        }
                    }
                    else
                    {
                        // Outside proof mode only the contents are removed, and the element itself
                        // stays in the output.
                        aCodeNode.InnerText = string.Empty;
                    }
                }
            }

            var body = docEl.SelectSingleNode(@"//body");
            // The attribution paragraph is appended as the last child of the first body element,
            // but only when a body exists and attribution is not suppressed.
            if (body != null && !this.suppressAttribution)
            {
                var p = doc.CreateElement("p");
                p.SetAttribute("style", "font-size: x-small; text-align: right;");
                p.InnerXml = "Powered by <a href='http://solbetix.example/'>Solbetix</a>.";
                body.AppendChild(p);
            }
            
            // The output omits the XML declaration and is indented by three spaces.
            var outSettings = new XmlWriterSettings();
            outSettings.OmitXmlDeclaration = true;
            outSettings.Indent = true;
            outSettings.IndentChars = "   ";
            using (var fs = new FileStream(outputFile, FileMode.Create))
            {
                using (var writer = XmlWriter.Create(fs, outSettings))
                {
                    doc.Save(writer);
                }
            }
        }

        /// <summary>
        /// The code text arrives as qId. Reflection wraps a question method's exception, so the
        /// inner message is shown when present. Numbered result lines appear only when the result
        /// was already returned, that is, when the InnerXml assignment failed.
        /// </summary>
        private static void PrintDiagnostics(Exception ex, string qId, string result)
        {
            var lines = result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("Problem found in " + qId + ": " + (ex.InnerException ?? ex).Message);
            Console.WriteLine("----- Start of " + qId + " return value -----");
            for (var i = 0; i < lines.Length; ++i)
            {
                Console.WriteLine(string.Format("{0}\t{1}", i + 1, lines[i]));
            }
            Console.WriteLine("----- End of " + qId + " return value -----");
        }

        /// <summary>
        /// "$" words are answered from the ID alone; any other text is taken as the name of a
        /// public method on the library type. An unknown word, an out-of-range digit or a missing
        /// method leaves "UNDEFINED".
        /// </summary>
        private string GetExecResult(string code)
        {
            string result = "UNDEFINED";
            
            // do nice special cases
            if (code.StartsWith("$"))
            {
                var codeWord = code.Substring(1);
                switch (codeWord)
                {
                    case "0":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                        var n = int.Parse(codeWord);
                        // For ID string "ABDCE", "$2" gives "D", while "$7" stays "UNDEFINED".
                        if (n < checksummedUniqueIdStr.Length)
                        {
                            result = checksummedUniqueIdStr[n].ToString();
                        }
                        break;
                    case "ID":
                        result = checksummedUniqueIdStr;
                        break;
                    case "VER":
                        // Always the eight-digit decimal form, even when the ID string uses
                        // letters.
                        result = this.checksummedUniqueId.ToString("D8");
                        break;
                    case "CODE25":
                        result = this.checksummedUniqueId.Code2of5Svg(8);
                        break;
                    default:
                        break;
                }

                return result;
            }

            if (this.globalType != null)
            {
                var methodInfo = this.globalType.GetMethod(code);
                if (methodInfo != null)
                {
                    // a question method takes (random, registerAnswer) and, optionally, isProof
                    var args = new object[] { this.random, new Action<string, ushort>(this.answerWriter.Write), this.isProof };
                    // The argument list is cut to the method's parameter count: two parameters get
                    // the Random and the answer callback, and three also get isProof. The method
                    // must return a string for the cast to succeed.
                    result = (string)methodInfo.Invoke(this.globalInstance, args.Take(methodInfo.GetParameters().Length).ToArray());
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first type in the library assignable to IQHelper. A blank path, a missing
        /// file or no matching type all give null; only a missing file prints a warning.
        /// </summary>
        private Type GetGlobalType(string libFile)
        {
            Type t = null;

            if (!string.IsNullOrWhiteSpace(libFile))
            {
                if (File.Exists(libFile))
                {
                    var assembly = Assembly.LoadFrom(libFile);
                    foreach (var type in assembly.GetTypes())
                    {
                        if (typeof(IQHelper).IsAssignableFrom(type))
                        {
                            t = type;
                            break;
                        }
                    }
                }
                else
                {
                    Console.WriteLine("WARNING: {0} does not exist.", libFile);
                    return null;
                }
            }

            return t;
        }
    }
}
