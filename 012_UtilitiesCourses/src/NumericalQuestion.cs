/*
 * A question answered by a number within an inclusive range. The stem is rendered as HTML, and any
 * submission that parses to a value between AnsGTE and AnsLTE is accepted.
 */
using System;
using System.Text;

namespace Utilities.Courses
{
    public class NumericalQuestion : QuestionBase
    {
        public NumericalQuestion(Random random, bool isProof) : base(random, isProof)
        {
        }

        /// <summary>
        /// Renders only the stem block. The callback is never called, so no answer code is
        /// registered for this kind.
        /// </summary>
        public override string GetQuestion(Action<string, ushort> unused)
        {
            var question = new StringBuilder();

            question.AppendLine("<div class='qstem'>");
            base.AddMark(question);
            question.AppendLine(Stem + "\n");
            question.AppendLine("</div>");

            return question.ToString();
        }

        public string AnsGTE { get; set; }
        public string AnsLTE { get; set; }

        public override string ExpectedAnswer()
        {
            // We don't need to know the exact answer since any input from AnsGTE to AnsLTE is accepted
            double g;
            double l;

            double.TryParse(AnsGTE, out g);
            double.TryParse(AnsLTE, out l);
            // Returns the midpoint, e.g. AnsGTE "1" and AnsLTE "3" give "2". A bound that fails to
            // parse counts as 0.
            return ((g + l) / 2).ToString();
        }

        public override bool IsCorrectAnswer(string submittedAns)
        {
            // Range is inclusive
            double x;

            bool isNumber = double.TryParse(submittedAns, out x);
            double g;
            double l;

            // Bounds that do not parse count as 0, and parsing follows the current culture.
            double.TryParse(AnsGTE, out g);
            double.TryParse(AnsLTE, out l);

            return isNumber && x >= g && x <= l;
        }
    }
}
