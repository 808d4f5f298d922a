/*
 * Unit tests for three library pieces: option parsing, the range check of a numerical question,
 * and the uint extensions for check digits, base conversion and barcode drawing. Each test builds
 * its object directly and calls it in-process, without running any program.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Utilities.CommandLine;
using Utilities.Courses;
using Utilities.Extensions;
using Xunit;

namespace Utilities.Tests
{
    public class OptionManagerTests
    {
        /// <summary>
        /// Sets up one option of each kind, so that every test starts from a fresh manager with the
        /// defaults _results and 1.
        /// </summary>
        static OptionManager Options()
        {
            var options = new OptionManager();
            options.AddValue("results", "results folder", "_results", "folder");
            options.AddProtectedValue("seed", "random seed", "1", "int");
            options.AddFlag("csv", "print marks");
            options.AddProtectedFlag("debug", "debugging output");
            return options;
        }

        [Fact]
        public void ParsesValuesFlagsAndArguments()
        {
            var options = Options();
            // Arguments may sit before, between and after options, and protected options are
            // parsed the same way as the others.
            Assert.True(options.Parse(new[] { "a.txt", "-results", "out", "-debug", "b.txt", "-seed", "7" }));
            Assert.Equal("out", options["results"]);
            Assert.Equal("7", options["seed"]);
            Assert.True(options.IsFlagOptionSet("debug"));
            Assert.False(options.IsFlagOptionSet("csv"));
            Assert.Equal(new[] { "a.txt", "b.txt" }, options.Arguments);
            Assert.Equal(2, options.NumberOfArguments);
            Assert.Equal("b.txt", options.GetArgument(1));
        }

        [Fact]
        public void UnsetValueGivesItsDefault()
        {
            var options = Options();
            // With nothing to parse, Parse still returns true and every value keeps its default.
            Assert.True(options.Parse(new string[0]));
            Assert.Equal("_results", options["results"]);
            Assert.Equal(0, options.NumberOfArguments);
        }

        [Theory]
        [InlineData("-unknown")]
        [InlineData("a.txt", "-results")]
        public void RejectsUnknownOptionAndMissingValue(params string[] args)
        {
            Assert.False(Options().Parse(args));
        }
    }

    public class NumericalQuestionTests
    {
        [Fact]
        public void AcceptsOnlyNumbersInTheRange()
        {
            // A seeded Random keeps the question repeatable; both bounds are inclusive, since 1.5
            // passes.
            var q = new NumericalQuestion(new System.Random(0), false) { AnsGTE = "-0.5", AnsLTE = "1.5" };
            Assert.True(q.IsCorrectAnswer("1"));
            Assert.True(q.IsCorrectAnswer("1.5"));
            Assert.False(q.IsCorrectAnswer("2"));
            Assert.False(q.IsCorrectAnswer("-1"));
            Assert.False(q.IsCorrectAnswer(""));
            Assert.False(q.IsCorrectAnswer("one"));
        }
    }

    public class UintExTests
    {
        [Fact]
        public void ChecksumRoundTripsAndCatchesAnyChangedDigit()
        {
            foreach (uint id in new uint[] { 0, 5, 6, 42, 1234, 9999999 })
            {
                // D8 pads with leading zeros, so even the id 0 yields eight digits to alter.
                uint version = id.WithChecksum();
                Assert.False(UintEx.ChecksumFails(version));
                string digits = version.ToString("D8");
                for (int i = 0; i < digits.Length; i++)
                {
                    // Raises one digit by one modulo 10, so '9' becomes '0'; each of the eight
                    // positions is changed in turn, and every such mistype must fail the checksum.
                    char changed = (char)('0' + (digits[i] - '0' + 1) % 10);
                    uint mistyped = uint.Parse(digits.Substring(0, i) + changed + digits.Substring(i + 1));
                    Assert.True(UintEx.ChecksumFails(mistyped), $"{mistyped} passes");
                }
            }
        }

        [Fact]
        public void ToBaseXWritesMostSignificantDigitFirst()
        {
            var base5 = "ABCDE".ToCharArray();
            Assert.Equal("A", 0u.ToBaseX(base5));
            // 27 is 1×25 + 0×5 + 2, and with A to E standing for 0 to 4 that reads BAC; zero still
            // yields one digit.
            Assert.Equal("BAC", 27u.ToBaseX(base5));
            Assert.Equal("101", 5u.ToBaseX("01".ToCharArray()));
        }

        [Fact]
        public void BarcodeHasStartDigitPairsAndStopBars()
        {
            // The eight digits of 55 form the pairs 00, 00, 00 and 55.
            string svg = 55u.Code2of5Svg(8);
            // Only rect widths are collected, so the gaps between bars are not checked; narrow
            // bars are 2 wide and wide bars are 5.
            var widths = Regex.Matches(svg, "<rect [^>]*width='(\\d+)'").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value));
            // start, three "00" pairs (bars of 0: NNWWN), one "55" pair (bars of 5: WNWNN), stop
            int[] zero = { 2, 2, 5, 5, 2 };
            var expected = new[] { 2, 2 }.Concat(zero).Concat(zero).Concat(zero).Concat(new[] { 5, 2, 5, 2, 2 }).Concat(new[] { 5, 2 });
            Assert.Equal(expected, widths);
        }
    }
}
