/*
 * Runs the course utility programs through Tool against the example courses and asserts on their
 * console output and the files they write: 005 renders templated coursework, 006 marks
 * submissions, the 004 web host answers coursework requests, and 007 emails results. Most tests
 * work in a fresh directory from Tool.TempDir. HostFixture starts one host process shared by all
 * CourseworkServiceTests and stops it after they finish, so those tests share the host's state,
 * including the extra course KeepsCourseIdsInsideTheDataRoot creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Utilities.Tests
{
    /// <summary>005 and 006 on the example courses.</summary>
    public class CourseworkProgramTests
    {
        static string Courses => Path.Combine(Tool.Courses.Value, "examples", "courses");

        [Fact]
        public void GeneratesTemplatedCourseworkForOneUid()
        {
            var dir = Tool.TempDir();
            string hello = Path.Combine(Courses, "hello", "hello");
            Tool.Program(dir, "005_Utilities", "-uid", "42", "-admin", hello);
            // The regex captures the digits inside each cws_code_q or cws_code_a span in page
            // order: the uid, the two operands, then their sum. With -admin the sum is filled in,
            // so 37 and 58 would give 95 and a 42.txt of "1: 95\n".
            var numbers = Regex.Matches(File.ReadAllText(Path.Combine(dir, "42.html")), "class=\"cws_code_[qa]\">(\\d*)<")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal("42", numbers[0]);
            Assert.Equal(int.Parse(numbers[1]) + int.Parse(numbers[2]), int.Parse(numbers[3]));
            Assert.Equal("1: " + numbers[3] + "\n", File.ReadAllText(Path.Combine(dir, "42.txt")));

            // The same uid rendered without -admin must leave the answer span empty.
            Tool.Program(dir, "005_Utilities", "-uid", "42", hello);
            Assert.Contains("class=\"cws_code_a\"></span>", File.ReadAllText(Path.Combine(dir, "42.html")));
        }

        [Fact]
        public void RefusesMissingLibraryAndTemplate()
        {
            var dir = Tool.TempDir();
            Assert.Contains("Library file quiz.DLL not found.", Tool.Program(dir, "005_Utilities", "quiz"));
            // The copied library exists but has no matching template, so 005 must stop before
            // writing any page.
            File.Copy(Path.Combine(Courses, "hello", "hello.DLL"), Path.Combine(dir, "plain.DLL"));
            Assert.Contains("Template file plain.Template.html not found.", Tool.Program(dir, "005_Utilities", "plain"));
            Assert.False(File.Exists(Path.Combine(dir, "0.html")));
        }

        [Theory]
        [InlineData("hello", "plugin", 1)]
        [InlineData("quiz", "mcq", 5)]
        [InlineData("lab", "binary", 2)]
        public void MarksSubmissionsOfEachType(string cid, string type, int fullMarks)
        {
            var dir = Tool.TempDir();
            string submission = Path.Combine(dir, cid + "-42.txt");
            // Mark reruns 006 with identical arguments each time; the "42\t<mark>" lines it checks
            // come from its -csv output.
            string Mark() => Tool.Program(Courses, "006_Utilities", "-coursework", cid, "-type", type, "-csv", "-answers",
                "-submissions", dir, "-results", Path.Combine(dir, "res"));

            // A wrong answer must score 0 and still produce both the text and html results.
            File.WriteAllText(submission, "1: x\n");
            Assert.Contains("42\t0", Mark());
            Assert.Contains("Your total marks: 0/" + fullMarks, File.ReadAllText(Path.Combine(dir, "res", "42.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "res", "42.html")));

            // the answers that 006 logs for the uid earn full marks
            File.Copy(Path.Combine(dir, "res", "42.log"), submission, true);
            Assert.Contains("42\t" + fullMarks, Mark());
            string results = File.ReadAllText(Path.Combine(dir, "res", "42.txt"));
            Assert.Contains($"Your total marks: {fullMarks}/{fullMarks}", results);
            Assert.Matches("1: correct answer: \\[(.+)\\]; your answer: \\[\\1\\]", results);
        }

        [Fact]
        public void MultichoiceReportsQuestionsFailingTheSchema()
        {
            var dir = Tool.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "bad"));
            // Of the two question files listed in bad.CSV, the report must show broken.xml's
            // schema error and still include the capital question, with the total out of 2.
            File.Copy(Tool.Example("questions", "broken.xml"), Path.Combine(dir, "bad", "broken.xml"));
            File.Copy(Tool.Example("questions", "capital.xml"), Path.Combine(dir, "bad", "capital.xml"));
            File.WriteAllText(Path.Combine(dir, "bad", "bad.CSV"), "broken.xml capital.xml");
            File.WriteAllText(Path.Combine(dir, "bad-1.txt"), "1: A\n");
            Tool.Program(dir, "006_Utilities", "-coursework", "bad", "-type", "mcq", "-results", "res");
            string spec = File.ReadAllText(Path.Combine(dir, "res", "1.html"));
            Assert.Contains("'Guess' is invalid", spec);
            Assert.Contains("capital of France", spec);
            Assert.Contains("/2", File.ReadAllText(Path.Combine(dir, "res", "1.txt")));
        }

        [Fact]
        public void ReportsMissingPlugin()
        {
            var dir = Tool.TempDir();
            File.WriteAllText(Path.Combine(dir, "none-1.txt"), "1: 2\n");
            // No library exists for course "none", so 006 must report that it could not create the
            // coursework.
            Assert.Contains("Could not create coursework instance",
                Tool.Program(dir, "006_Utilities", "-coursework", "none", "-submissions", "."));
        }
    }

    /// <summary>The 004 host serving the example courses, the uid given in the UOAid header (1 is an admin).</summary>
    public sealed class HostFixture : IDisposable
    {
        public readonly string Url;
        readonly System.Diagnostics.Process host;

        public HostFixture()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped so the
            // host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://localhost:{port}/";
            host = Tool.Start(Tool.Courses.Value, "mono", Tool.Exe("004_UtilitiesCourses"), port.ToString());
            // Blocks until the host prints its first line, so no test runs before it reports
            // ready.
            string line = host.StandardOutput.ReadLine();
            Assert.StartsWith("The service is ready", line);
        }

        public string Get(uint uid, string path, string body = null)
        {
            using (var client = new HttpClient())
            {
                // A call without a body is a GET, and one with a body is a POST.
                var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, Url + path);
                request.Headers.Add("UOAid", uid.ToString());
                // The uid also forms the remoteuser name, so uid 7 appears as "upi7".
                request.Headers.Add("remoteuser", "upi" + uid + "@example.edu");
                if (body != null)
                {
                    // The body is sent as a serialized string element and HTML-encoded, so '<' and
                    // '&' in it can't break the XML.
                    var xml = $"<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">{WebUtility.HtmlEncode(body)}</string>";
                    request.Content = new StringContent(xml, Encoding.UTF8, "application/xml");
                }
                var response = client.SendAsync(request).Result;
                // Every call must return 200, so an error response fails the test here.
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        public void Dispose()
        {
            // Writes an empty line to the host's input, then waits up to 10000 ms before killing
            // it.
            host.StandardInput.WriteLine();
            if (!host.WaitForExit(10000))
            {
                host.Kill();
            }
        }
    }

    public class CourseworkServiceTests : IClassFixture<HostFixture>
    {
        readonly HostFixture host;

        public CourseworkServiceTests(HostFixture host) => this.host = host;

        /// <summary>
        /// Returns the trimmed text after "key: " on a matching line, or "" when no line matches;
        /// "1: 95\n" with key "1" gives "95". The key is used unescaped as regex.
        /// </summary>
        static string Answer(string text, string key) => Regex.Match(text, "^" + key + ": (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();

        [Fact]
        public void AnswersServiceQueries()
        {
            Assert.Contains("upi7</string>", host.Get(7, "user"));
            Assert.Matches("\\d+\\.\\d+\\.\\d+\\.\\d+", host.Get(7, "version"));
            Assert.Contains("Header UOAid, value 7", host.Get(7, "test"));
            // A request without UOAid must have its header value echoed back HTML-escaped.
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("X-Note", "<b>bold</b>");
                Assert.Contains("Header X-Note, value &lt;b&gt;bold&lt;/b&gt;", client.GetStringAsync(host.Url + "test").Result);
            }
        }

        [Fact]
        public void KeepsCourseIdsInsideTheDataRoot()
        {
            // a multichoice course beside the data root, reached as quiz/../../outside
            string examples = Path.Combine(Tool.Courses.Value, "examples");
            Directory.CreateDirectory(Path.Combine(examples, "outside", "quiz"));
            File.WriteAllText(Path.Combine(examples, "outside.CSV"), "questions/capital.xml");
            // The quiz course must be served as usual, but neither the climbing relative id nor
            // the absolute path may reach the outside course.
            Assert.Contains("capital of France", host.Get(42, "cwmcq?cid=quiz"));
            Assert.DoesNotContain("capital of France", host.Get(42, "cwmcq?cid=quiz/../../outside"));
            Assert.DoesNotContain("capital of France", host.Get(42, "cwmcq?cid=" + Uri.EscapeDataString(Path.Combine(examples, "outside"))));
        }

        [Fact]
        public void PluginGivesCourseworkAnswersMediaAndMarks()
        {
            // Admin uid 1 reads student 42's answer and checks it against the answer page, the
            // student's own page, the media file, and marking with the right and a wrong answer.
            string answer = Answer(host.Get(1, "asa?cid=hello&id=42"), "1");
            Assert.Contains($"class=\"cws_code_a\">{answer}<", host.Get(1, "cwa?cid=hello&id=42"));
            Assert.Contains("Student <span class=\"cws_code_q\">42<", host.Get(42, "cw?cid=hello"));
            Assert.StartsWith("first,second\n", host.Get(1, "cwma?cid=hello&id=42&type=csv"));
            Assert.Contains("Your total marks: 1/1", host.Get(1, "m?cid=hello&id=42", "1: " + answer));
            Assert.Contains("Your total marks: 0/1", host.Get(1, "m?cid=hello&id=42", "1: 0"));
        }

        [Fact]
        public void TemplatedCourseworkShowsAnswersToAdminsOnly()
        {
            // Only the admin page fills in the answer span.
            Assert.Matches("class=\"cws_code_a\">\\d+<", host.Get(1, "cwta?cid=hello&id=42"));
            Assert.Contains("class=\"cws_code_a\"></span>", host.Get(42, "cwt?cid=hello"));
        }

        [Fact]
        public void NontextCourseworkHandsOutADataFileAndItsAnswers()
        {
            string data = host.Get(1, "cwba?cid=lab&id=42&type=csv");
            // The data file containing "1,2" is taken to be variant a, otherwise b, and the admin
            // answers must equal that variant's answer file.
            string file = data.Contains("1,2") ? "a" : "b";
            Assert.Contains("x,y", data);
            string expected = File.ReadAllText(Path.Combine(Tool.Example("courses", "lab", "lab"), file + ".answers.txt"));
            Assert.Equal(expected, host.Get(1, "asba?cid=lab&id=42"));
            // The student gets a blank answer sheet.
            Assert.Equal("1: \n2: \n", host.Get(42, "asb?cid=lab"));
        }

        [Fact]
        public void MultichoiceCourseworkNumbersItsQuestions()
        {
            Assert.Contains("capital of France", host.Get(42, "cwmcq?cid=quiz"));
            Assert.Contains("*** Paris", host.Get(1, "cwmcqa?cid=quiz&id=42"));
            string answers = host.Get(1, "asma?cid=quiz&id=42");
            // The lines end in "\n" once any "\r" is removed, and each question's answer is one
            // letter from A to E.
            Assert.Matches("^AUID: 42\\n1: [A-E]\\n2: [A-E]\\n$", answers.Replace("\r", ""));
            Assert.Equal("AUID: 42\n1: \n2: \n", host.Get(42, "asm?cid=quiz").Replace("\r", ""));
        }

        [Fact]
        public void NonAdminGetsOwnWorkAndNoMarking()
        {
            // A non-admin asking for uid 7's work must get their own uid 42 work, and marking must
            // be refused.
            Assert.Contains("need to be an admin", host.Get(42, "m?cid=hello&id=7", "1: 1"));
            Assert.Contains("Student <span class=\"cws_code_q\">42<", host.Get(42, "cwa?cid=hello&id=7"));
            Assert.Equal("1: \n", host.Get(42, "asa?cid=hello&id=7"));
            Assert.Contains("AUID: 42", host.Get(42, "asma?cid=quiz&id=7"));
        }
    }

    /// <summary>007 mails through a local aiosmtpd server that saves what it gets to a maildir.</summary>
    public class MailerTests
    {
        [Fact]
        public void MailsEachResultsFileToItsUpi()
        {
            var dir = Tool.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "res"));
            File.WriteAllText(Path.Combine(dir, "res", "42.txt"), "marks of 42\n");
            File.WriteAllText(Path.Combine(dir, "res", "7.txt"), "marks of 7\n");
            File.WriteAllText(Path.Combine(dir, "map.txt"), "42\tjdoe001\n7\tasmi002\n99\tnobo003\n");
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            // aiosmtpd listens on localhost:25 and its Mailbox handler stores each message in the
            // mail maildir; -n skips switching user.
            var server = Tool.Start(dir, python, "-m", "aiosmtpd", "-n", "-l", "localhost:25", "-c", "aiosmtpd.handlers.Mailbox", "mail");
            try
            {
                // Polls the SMTP port every 100 ms; the when filter lets the 101st failed connect
                // propagate and fail the test.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        new TcpClient("localhost", 25).Close();
                        break;
                    }
                    catch (SocketException) when (i < 100)
                    {
                        Thread.Sleep(100);
                    }
                }
                // Uid 99 has no results file, so only two mails go out per run: provisional here,
                // final below, four in all.
                string output = Tool.Program(dir, "007_Utilities", "-results", "res", "-id", "A1", "-provisional", "map.txt");
                Assert.Contains("Emailed results to jdoe001", output);
                Assert.Contains("Emailed results to asmi002", output);
                Assert.DoesNotContain("nobo003", output);
                Tool.Program(dir, "007_Utilities", "-results", "res", "-id", "A1", "map.txt");
            }
            finally
            {
                // The server is killed even when an assertion fails.
                server.Kill();
            }
            var mails = Directory.GetFiles(Path.Combine(dir, "mail", "new")).Select(File.ReadAllText).ToArray();
            Assert.Equal(4, mails.Length);
            // Each recipient must get exactly one mail per run, matched by address and subject.
            foreach (var (upi, file, subject) in new[] { ("jdoe001", "42", "Provisional"), ("asmi002", "7", "Final") })
            {
                var mail = mails.Single(m => m.Contains($"To: {upi}@example.edu") && m.Contains($"Subject: Assessment Feedback: A1 ({subject})"));
                Assert.Contains($"filename={file}.txt", mail);
                // The attachment body must be the base64 form of that uid's results file.
                Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes($"marks of {file}\n")), mail);
            }
            Assert.DoesNotContain(mails, m => m.Contains("nobo003"));
        }
    }
}
