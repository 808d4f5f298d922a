/*
 * A free-text question whose stem is rendered as HTML. An answer is correct when it equals one of
 * the accepted strings in Answers.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Utilities.Courses
{
    public class ShortTextQuestion : QuestionBase
    {
        public ShortTextQuestion(Random random, bool isProof) : base(random, isProof)
        {
            this.Answers = new List<string>();
        }

        public override string GetQuestion(Action<string, ushort> unused)
        {
            var question = new StringBuilder();

            question.AppendLine("<div class='qstem'>");
            base.AddMark(question);
            question.AppendLine(Stem + "\n");
            question.AppendLine("</div>");

            return question.ToString();
        }

        public List<string> Answers { get; private set; }

        public override string ExpectedAnswer()
        {
            // The first accepted string stands as the expected answer; null when none were added.
            if (Answers.Count > 0)
                return Answers[0];

            return null;
        }

        public override bool IsCorrectAnswer(string submittedAns)
        {
            // Only the submission is trimmed, and matching is exact and case-sensitive.
            // submittedAns must not be null.
            return Answers.Contains(submittedAns.Trim());
        }
    }
}
