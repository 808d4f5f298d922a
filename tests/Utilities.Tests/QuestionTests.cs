/*
 * Tests the question tool 013 and the programs that take its output: 010, which packs questions
 * into zip packages for QTI 2.1 or 1.2, and 011, which prints papers and answer files from a
 * compiled question library. Most tests share one folder in which 013 has already run on every
 * example input, including a broken XML file and a nonexistent one. The QTI and paper tests read
 * the generated C# files from that folder and write their own zips next to them. The other tests
 * build private folders when they need different inputs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Utilities.Extensions;
using Xunit;

namespace Utilities.Tests
{
    /// <summary>013 turns question files into C# and HTML; 010 and 011 take its C# on.</summary>
    public class QuestionTests
    {
        /// <summary>A copy of examples/questions after 013 has run on every file in it.</summary>
        static readonly Lazy<(string dir, string output)> Generated = new Lazy<(string, string)>(() =>
        {
            // Lazy runs 013 only once, on first use, so every test that reads Dir or the output
            // shares that single run and folder and must not delete files from it.
            var dir = Tool.TempDir();
            Tool.CopyFolder(Tool.Example("questions"), dir);
            string output = Tool.Program(dir, "013_Utilities", "-csFolder", "cs", "-htmlFolder", "html",
                "capital.xml", "primes.xml", "loops.xml", "broken.xml", "sqrt.cs", "keyword.cs", "missing.xml");
            return (dir, output);
        });

        static string Dir => Generated.Value.dir;

        [Theory]
        [InlineData("capital", "new TruthQuestion")]
        [InlineData("primes", "new XyzQuestion")]
        [InlineData("loops", "new WeakXyzQuestion")]
        public void GeneratesCodeAndPreviewForEachXmlType(string name, string creates)
        {
            // Each XML kind must produce C# that constructs its own question class.
            Assert.Contains(creates, File.ReadAllText(Path.Combine(Dir, "cs", name + ".cs")));
            Assert.True(File.Exists(Path.Combine(Dir, "html", name + ".htm")));
        }

        [Theory]
        [InlineData("sqrt", "square root of 50")]
        [InlineData("keyword", "cannot be inherited")]
        public void GeneratesPreviewForCodeQuestions(string name, string stem)
        {
            Assert.Contains(stem, File.ReadAllText(Path.Combine(Dir, "html", name + ".htm")));
        }

        [Fact]
        public void ReportsSchemaViolationsAndMissingFiles()
        {
            string output = Generated.Value.output;
            Assert.Contains("'Guess' is invalid", output);
            Assert.Contains("'marks' is missing", output);
            // A schema error stops broken.xml from getting any C# file.
            Assert.False(File.Exists(Path.Combine(Dir, "cs", "broken.cs")));
            Assert.Contains("File missing.xml does not exist", output);
        }

        [Fact]
        public void TakesFilesFromOtherFoldersAndSourcesWithWarnings()
        {
            var dir = Tool.TempDir();
            Tool.CopyFolder(Tool.Example("questions"), Path.Combine(dir, "questions"));
            // compiles, with a warning for the unused variable
            File.WriteAllText(Path.Combine(dir, "questions", "warned.cs"),
                File.ReadAllText(Tool.Example("questions", "sqrt.cs")).Replace("int n =", "int unused = 0; int n ="));
            // The XML file is named relative to the working folder and the code file by an
            // absolute path, and results for both must still land in the cs and html folders.
            Tool.Program(dir, "013_Utilities", "-csFolder", "cs", "-htmlFolder", "html", "questions/capital.xml", Path.Combine(dir, "questions", "warned.cs"));
            Assert.True(File.Exists(Path.Combine(dir, "cs", "capital.cs")));
            Assert.True(File.Exists(Path.Combine(dir, "html", "capital.htm")));
            Assert.Contains("square root of", File.ReadAllText(Path.Combine(dir, "html", "warned.htm")));

            Tool.Program(dir, "010_UtilitiesCourses", "-id", "w", "-qtiVersion", "2.1", "-variants", "1", "questions/warned.cs");
            using (var zip = ZipFile.OpenRead(Path.Combine(dir, "w.zip")))
            {
                // Item entries are named after the id, a four-digit question number and a variant
                // number, so the single variant of the only question is w-q0000-v0.
                Assert.NotNull(zip.GetEntry("items/w-q0000-v0.xml"));
            }
        }

        [Fact]
        public void PaperTakesQuestionMethodsWithoutIsProof()
        {
            var dir = Tool.TempDir();
            File.WriteAllText(Path.Combine(dir, "two.cs"), @"using System;
namespace Utilities.Courses {
public class QHelper : IQHelper {
    public static string capital(Random random, Action<string, ushort> registerAnswer)
    {
        var q = new TruthQuestion(random, false);
        q.Id = ""capital"";
        q.Stem = ""Which city is the capital of France?"";
        q.AddCorrects(""Paris"");
        q.AddIncorrects(""Lyon"", ""Nice"", ""Lille"", ""Brest"");
        return q.GetQuestion(registerAnswer);
    }
}
}");
            // The source is compiled against the course library so that QHelper can implement
            // IQHelper and use TruthQuestion.
            Tool.Run(dir, "mcs", "-target:library", Tool.Reference("012_UtilitiesCourses"), "-out:two.dll", "two.cs");
            File.WriteAllText(Path.Combine(dir, "template.html"), "<html><body><div class=\"cws_code_q\">capital</div></body></html>");
            // The template's div holds the method name capital; startId 5 gives version 00000055
            // for the only paper.
            Tool.Program(dir, "011_Utilities", "-library", "two.dll", "-startId", "5", "-htmlFolder", "papers", "-answerFolder", "answers", "template.html");
            Assert.Contains("capital of France", File.ReadAllText(Path.Combine(dir, "papers", "00000055.html")));
            // The one answer line holds question number 1, a single power of two among five
            // values, one for each of the five choices, and 2 as its last field.
            Assert.Matches("^1\t(1|2|4|8|16)\t2$", File.ReadAllLines(Path.Combine(dir, "answers", "00000055.txt")).Single());
        }

        /// <summary>
        /// The HTML page gets no question number, so sqrt, keyword, capital and primes become q0000
        /// to q0003 in that order.
        /// </summary>
        static string[] QtiInputs => new[] { "intro.html", "sqrt.cs", "keyword.cs", "cs/capital.cs", "cs/primes.cs" };

        [Fact]
        public void Qti21PackageHoldsItemsTestAndManifest()
        {
            string output = Tool.Program(Dir, "010_UtilitiesCourses", new[] { "-id", "q21", "-qtiVersion", "2.1", "-variants", "2" }.Concat(QtiInputs).ToArray());
            using (var zip = ZipFile.OpenRead(Path.Combine(Dir, "q21.zip")))
            {
                XElement Read(string name)
                {
                    using (var stream = zip.GetEntry(name).Open()) return XElement.Load(stream);
                }
                XNamespace qti = "http://www.imsglobal.org/xsd/imsqti_v2p1";
                var numerical = Read("items/q21-q0000-v0.xml");
                // 7.07 is the square root of 50 rounded to two places.
                Assert.Equal("7.07", numerical.Descendants(qti + "correctResponse").Single().Value);
                Assert.Single(numerical.Descendants(qti + "textEntryInteraction"));
                // The first two base values, 7.06 and 7.08, lie 0.01 on either side of the correct
                // response.
                Assert.Equal(new[] { "7.06", "7.08" }, numerical.Descendants(qti + "baseValue").Take(2).Select(v => v.Value));
                var shortText = Read("items/q21-q0001-v0.xml");
                Assert.Equal(new[] { "sealed", "static" }, shortText.Descendants(qti + "stringMatch").Select(m => m.Elements().Last().Value));
                var truth = Read("items/q21-q0002-v0.xml");
                string correct = truth.Descendants(qti + "correctResponse").Single().Value;
                // The right choice is found by its identifier rather than its position, so the
                // check holds whatever order the choices come in.
                Assert.Equal("Paris", truth.Descendants(qti + "simpleChoice").Single(c => (string)c.Attribute("identifier") == correct).Value);
                Assert.Equal(5, Read("items/q21-q0003-v1.xml").Descendants(qti + "simpleChoice").Count());
                var test = Read("assessment.xml");
                Assert.Equal(5, test.Descendants(qti + "assessmentSection").Count());
                // There is one section per input, and the nine item references add up as four
                // questions times two variants plus the one HTML item.
                Assert.Equal(9, test.Descendants(qti + "assessmentItemRef").Count());
                var manifest = Read("imsmanifest.xml").ToString();
                foreach (var entry in zip.Entries.Where(e => e.FullName != "imsmanifest.xml"))
                {
                    // Every other entry of the package must appear in the manifest under its full
                    // name.
                    Assert.Contains(entry.FullName, manifest);
                }
            }
        }

        [Fact]
        public void Qti12PackageHoldsEachQuestionKind()
        {
            Tool.Program(Dir, "010_UtilitiesCourses", new[] { "-id", "q12", "-qtiVersion", "1.2", "-variants", "2" }.Concat(QtiInputs).ToArray());
            using (var zip = ZipFile.OpenRead(Path.Combine(Dir, "q12.zip")))
            {
                string Read(string name)
                {
                    using (var reader = new StreamReader(zip.GetEntry(name).Open())) return reader.ReadToEnd();
                }
                // In 1.2 each question gets a folder and file named after it, and the HTML input
                // is filed as q12-html.
                Assert.Contains("numerical_question", Read("q12-q0000/q12-q0000.xml"));
                Assert.Contains("short_answer_question", Read("q12-q0001/q12-q0001.xml"));
                string truth = Read("q12-q0002/q12-q0002.xml");
                Assert.Contains("multiple_choice_question", truth);
                Assert.Contains("Paris", truth);
                Assert.Contains("<item ", Read("q12-html/q12-html.xml"));
                Assert.Contains("All of X, Y, and Z", Read("q12-q0003/q12-q0003.xml"));
            }
        }

        [Fact]
        public void PapersComeFromTheGeneratedLibrary()
        {
            var dir = Tool.TempDir();
            // The generated C# is compiled from the shared folder into this private one, so the
            // papers come from code that 013 wrote.
            Tool.Run(Dir, "mcs", "-target:library", Tool.Reference("012_UtilitiesCourses"), "-out:" + Path.Combine(dir, "qlib.dll"),
                "cs/capital.cs", "cs/primes.cs", "cs/loops.cs");
            File.Copy(Tool.Example("paper", "template.html"), Path.Combine(dir, "template.html"));
            string output = Tool.Program(dir, "011_Utilities", "-library", "qlib.dll", "-paperCount", "2", "-startId", "5",
                "-htmlFolder", "papers", "-answerFolder", "answers", "template.html");
            // Lines containing a tab are taken as paper lines with the version first; startId 5
            // and two papers give 00000055 and 00000062.
            var versions = output.Split('\n').Where(l => l.Contains('\t')).Select(l => l.Split('\t')[0]).ToArray();
            Assert.Equal(new[] { "00000055", "00000062" }, versions);
            foreach (var version in versions)
            {
                Assert.False(UintEx.ChecksumFails(uint.Parse(version)));
                string paper = File.ReadAllText(Path.Combine(dir, "papers", version + ".html"));
                Assert.Contains("<svg", paper);
                Assert.Contains("capital of France", paper);
                var answers = File.ReadAllLines(Path.Combine(dir, "answers", version + ".txt"));
                // There are three answer lines, one for each library question, and each has three
                // tab-separated fields.
                Assert.Equal(3, answers.Length);
                Assert.All(answers, line => Assert.Equal(3, line.Split('\t').Length));
                // Only the text from the loops stem onward is searched, so code and options from
                // earlier questions are not picked up.
                string loops = paper.Substring(paper.IndexOf("run <b>forever</b>?"));
                // The first three code snippets stand for X, Y and Z, and each one found in
                // Forever adds its letter; for example, XZ means only the first and third never
                // end.
                string xyz = string.Concat(Regex.Matches(loops, "<code>(.*?)</code>").Cast<Match>().Take(3)
                    .Select((m, i) => Forever.Contains(m.Groups[1].Value) ? "XYZ".Substring(i, 1) : ""));
                var options = Regex.Matches(loops, "<li class=\"ansStd\">(.*?)</li>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                Assert.Equal(5, options.Length);
                // Log base 2 turns the answer's power of two into an option index, so 8 selects
                // options[3], which must be one of the right options for xyz.
                Assert.Contains(options[(int)Math.Log(int.Parse(answers[2].Split('\t')[1]), 2)], RightOptions(xyz));
            }
        }

        /// <summary>
        /// Loop snippets that never end.
        /// </summary>
        static readonly string[] Forever = { "while (true) { }", "for (;;) { }", "do { } while (1 == 1);" };

        /// <summary>The options, of either answer list, that are right when just these of X, Y and Z are true.</summary>
        static string[] RightOptions(string xyz) =>
            xyz.Length == 0 ? new[] { "None of X, Y, and Z", "None, or only one of X, Y, and Z" }
            : xyz.Length == 1 ? new[] { xyz + " only", "None, or only one of X, Y, and Z" }
            : xyz.Length == 2 ? new[] { xyz[0] + " and " + xyz[1] + " only", "All, or two of X, Y, and Z" }
            : new[] { "All of X, Y, and Z", "All, or two of X, Y, and Z" };
    }
}
