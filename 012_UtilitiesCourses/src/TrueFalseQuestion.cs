/*
 * Base for questions built from a pool of true statements and a pool of false ones. The
 * constructor fixes the correct option index at random. AddCorrects and AddIncorrects fill the
 * pools and reject duplicates across both. Subclasses read the pools in GetQuestion to fill
 * AnswerOptions and report the answer.
 */
using System;
using System.Collections.Generic;
using Utilities.Courses;
using System.Web;

namespace Utilities.Courses
{
    public abstract class TrueFalseQuestion : QuestionBase
    {
        protected readonly int thisAnswer; // 0 ... 4, corresponds to options A ... E
        protected List<string> corrects = new List<string>();
        /// <summary>
        /// Holds the unprefixed true statements, so duplicate checks still work when corrects holds
        /// proof-marked text.
        /// </summary>
        protected List<string> correctsShadow = new List<string>();
        protected List<string> incorrects = new List<string>();

        public TrueFalseQuestion(Random random, bool isProof) : base(random, isProof)
        {
            // The upper bound is exclusive, so the index is 0 to 4.
            thisAnswer = random.Next(0, 5);
            this.Marks = 2;
            this.Stem = "";
        }

        public bool AnswersInConstantWidthFont { get; set; }
        public bool AnswersInPreTag { get; set; }
        public bool HtmlEncodeAnswers { get; set; }

        public void AddCorrects(params string[] xs)
        {
            foreach (var x in xs)
            {
                // A statement already in either pool is skipped with a warning, so the same text
                // can never be both true and false.
                if (!correctsShadow.Contains(x) && !incorrects.Contains(x))
                {
                    correctsShadow.Add(x);

                    // In proof mode the stored true statement gets a "*** " prefix so it stands
                    // out when rendered, while correctsShadow keeps the plain text.
                    string xm = isProof ? string.Format("*** {0}", x) : x;

                    corrects.Add(xm);
                }
                else
                {
                    Console.WriteLine("WARNING: {0}: (correct) answer [{1}] is already added.", this.Id, x);
                }
            }
        }

        public void AddIncorrects(params string[] xs)
        {
            foreach (var x in xs)
            {
                // Checking correctsShadow rather than corrects matches the plain text even in
                // proof mode.
                if (!correctsShadow.Contains(x) && !incorrects.Contains(x))
                {
                    incorrects.Add(x);
                }
                else
                {
                    Console.WriteLine("WARNING: {0}: (incorrect) answer [{1}] is already added.", this.Id, x);
                }
            }
        }

        /// <summary>
        /// Set by the subclass during GetQuestion; null until then.
        /// </summary>
        public string[] AnswerOptions { get; protected set; }

        /// <summary>
        /// The raw option index 0 to 4, not the bitmask that AnswerCode builds from it.
        /// </summary>
        public int ExpectedAnswerCode
        {
            get
            {
                return thisAnswer;
            }
        }

        public override string ExpectedAnswer()
        {
            return Helpers.AnswerOption(thisAnswer);
        }

        public override bool IsCorrectAnswer(string submittedAns)
        {
            // Compares the trimmed submission exactly with ExpectedAnswer's text. submittedAns
            // must not be null.
            return submittedAns.Trim().Equals(ExpectedAnswer());
        }

        public string[] TruthPool
        {
            get
            {
                // Returns a copy, including any proof prefix.
                return corrects.ToArray();
            }
        }

        public string[] FalsePool
        {
            get
            {
                return incorrects.ToArray();
            }
        }
    }
}
