/*
 * Runs the grading and patching programs against the example grading folder and checks what they
 * print and the files they write. Grade gives each test its own copy of the example and runs 008
 * in it, so a test can then read sheets.csv and the feedback files under res. The patch tests call
 * 009 directly, either on the example answers or on small files they write first.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Utilities.Tests
{
    /// <summary>008 grades answer sheets against 011's answer files; 009 patches those files.</summary>
    public class GradingTests
    {
        /// <summary>
        /// Appending an empty string leaves sheets.txt as the example has it; the out parameter
        /// hands back the folder so callers can read what 008 wrote.
        /// </summary>
        static string Grade(out string dir, string moreSheets = "")
        {
            dir = Tool.TempDir();
            Tool.CopyFolder(Tool.Example("grading"), dir);
            File.AppendAllText(Path.Combine(dir, "sheets.txt"), moreSheets);
            return Tool.Program(dir, "008_Utilities", "-answers", "answers", "-results", "res", "-feedback", "sheets.txt");
        }

        [Fact]
        public void GradesSheetsAgainstTheirVersion()
        {
            string output = Grade(out string dir);
            Assert.Contains("1234567\tSmith\tAnn\tJ\t00000055\t6", output);
            Assert.Contains("2345678\tJones\tBob\t\t00000062\t3", output);
            Assert.Contains("2345678,2,0,1,", File.ReadAllText(Path.Combine(dir, "sheets.csv")));
            string feedback = File.ReadAllText(Path.Combine(dir, "res", "2345678.txt"));
            Assert.Contains("00000062", feedback);
            // Removing carriage returns lets the expected newline match whatever line endings the
            // feedback file was written with.
            Assert.Contains("Your answer: E\n\tExpected answer: C", feedback.Replace("\r", ""));
        }

        [Fact]
        public void ReportsDuplicateAndMistypedVersions()
        {
            string output = Grade(out _);
            // Each pattern needs the flagged version on the line after the heading, indented by a
            // tab.
            Assert.Matches("Duplicate versions exist[^\\n]*\\n\\t00000062", output);
            Assert.Matches("fail the checksum[^\\n]*\\n\\t00000056", output);
            // 00000056 is both reported as failing the checksum and looked up in the answers
            // folder, where it has no file.
            Assert.Contains("Cannot open answers/00000056.txt.", output);
        }

        [Fact]
        public void GradesOnPastBlankShortAndMisreadLines()
        {
            string output = Grade(out string dir,
                "  5678901   White        Eve    A101         020401\n" +
                "  6789012   Black        Fay    B10100000079 0X0108\n" +
                "  78\n\n");
            Assert.Contains("6789012\tBlack\tFay\tB\t00000079\t4", output);
            // After the checksum heading, any number of tab-indented lines may come before one
            // that is a tab and eight spaces, which is a blank version field.
            Assert.Matches("fail the checksum[^\\n]*\\n(\\t.*\\n)*\\t {8}\\n", output.Replace("\r", ""));
            var csv = File.ReadAllLines(Path.Combine(dir, "sheets.csv"));
            // The first four csv rows come from the example sheets; the three non-empty appended
            // lines add one row each, and the final empty line adds none.
            Assert.Equal(new[] { "5678901,", "6789012,0,3,1,", "78," }, csv.Skip(4));
        }

        [Fact]
        public void PatchesListedAnswerFiles()
        {
            var dir = Tool.TempDir();
            Tool.Program(dir, "009_Utilities", "-answers", Tool.Example("grading", "answers"), "-output", "out", Tool.Example("patch", "patch.txt"));
            Assert.Equal(new[] { "1\t8\t2", "2\t4\t3", "3\t1\t1" }, File.ReadAllLines(Path.Combine(dir, "out", "00000055.txt")));
            Assert.Equal("1\t1\t0", File.ReadAllLines(Path.Combine(dir, "out", "00000062.txt"))[0]);
            Assert.False(File.Exists(Path.Combine(dir, "out", "00000079.txt")));
        }

        [Fact]
        public void PatchReportsMissingInputsAndShortLines()
        {
            var dir = Tool.TempDir();
            Assert.Contains("Patch file none.txt cannot be found.", Tool.Program(dir, "009_Utilities", "none.txt"));
            File.WriteAllText(Path.Combine(dir, "patch.txt"), "1\t1\t0\n00000001\tfix\n");
            Assert.Contains("Answers folder nowhere does not exist.", Tool.Program(dir, "009_Utilities", "-answers", "nowhere", "patch.txt"));
            Directory.CreateDirectory(Path.Combine(dir, "answers"));
            File.WriteAllText(Path.Combine(dir, "answers", "00000001.txt"), "1\t8\t2\n2\t16\n");
            Assert.Contains("do not have 3 entries", Tool.Program(dir, "009_Utilities", "-answers", "answers", "-output", "out", "patch.txt"));
            // The short line is reported, yet 009 still writes the output file, and that file
            // holds only the one patched line.
            Assert.Equal(new[] { "1\t1\t0" }, File.ReadAllLines(Path.Combine(dir, "out", "00000001.txt")));
        }
    }
}
