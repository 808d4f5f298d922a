/*
 * Common base for every question kind: it holds the Random and proof flag that subclasses draw on,
 * plus the id, marks, stem and the HTML marks badge.
 */
using System;
using System.Text;

namespace Utilities.Courses
{
    public abstract class QuestionBase
    {
        protected readonly Random random;
        protected readonly bool isProof;

        public abstract bool IsCorrectAnswer(string submittedAns);
        public abstract string GetQuestion(Action<string, ushort> registerAnswer = null);

        public QuestionBase(Random random, bool isProof)
        {
            this.random = random;
            this.isProof = isProof;

            // Every question starts worth 2 marks with an empty stem.
            this.Marks = 2;
            this.Stem = "";
        }

        public string Id { get; set; }
        public ushort Marks { get; set; }
        public bool ShowMarks { get; set; }
        public string Stem { get; set; }

        public virtual string ExpectedAnswer()
        {
            // Kinds without a single expected answer return null.
            return null;
        }

        protected void AddMark(StringBuilder sb)
        {
            // The badge is written only when ShowMarks is set.
            if (ShowMarks)
                sb.AppendLine(string.Format("<b>[&#x2713; {0}]</b> ", Marks));
        }
    }
}
