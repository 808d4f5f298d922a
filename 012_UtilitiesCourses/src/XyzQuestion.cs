/*
 * An X/Y/Z question that needs at least three true and three false statements. The constructor
 * picks one of the two answer lists at random. GetXyz fills X, Y and Z with true and false
 * statements so that the option at the preset answer index holds. GetQuestion renders the
 * statements, then the option list, and reports the answer bitmask through registerAnswer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Utilities.Courses
{
    public class XyzQuestion : XyzQuestionBase
    {
        /// <summary>
        /// Holds the option-list HTML built at construction.
        /// </summary>
        protected readonly string answerOptions;

        public XyzQuestion(Random random, bool isProof = false)
            : base(random, isProof)
        {
            // Must be set before GetAnswerOptions below, which reads thisStyle.
            thisStyle = random.NextDouble() > 0.5 ? style1 : style2;
            answerOptions = GetAnswerOptions();
        }

        public override string GetQuestion(Action<string, ushort> registerAnswer)
        {
            var question = new StringBuilder();

            // Three of each covers the options that take three statements from one pool, such as
            // AllOfXYZ and NoneOfXYZ.
            if (corrects.Count >= 3 && incorrects.Count >= 3)
            {
                question.AppendLine(GetXyz());
                question.AppendLine(GetAnswerOptions());

                if (registerAnswer != null)
                {
                    registerAnswer(Helpers.AnswerCode(this.thisAnswer), this.Marks);
                }
            }
            else
            {
                string e = string.Format("{0}: Both true and false statement pools should have a minimum of {1} statements each.", this.Id, 3);
                question.AppendLine(e);
                throw new Exception(e);
            }

            return question.ToString();
        }

        protected override void GetXyz(out string x, out string y, out string z)
        {
            x = y = z = "";

            // Two distinct true indices for the two-true options. The loop ends because
            // GetQuestion has already checked that the pool has at least three entries.
            var correctSet = new HashSet<int>();
            while (correctSet.Count < 2)
            {
                int i = random.Next(0, corrects.Count);
                correctSet.Add(i);
            }
            int[] correctPair = new int[2];
            correctSet.CopyTo(correctPair);

            // Drawn independently, so it may equal one of the pair. No single option uses both the
            // pair and the single.
            int correctSingle = random.Next(0, corrects.Count);

            var incorrectSet = new HashSet<int>();
            while (incorrectSet.Count < 2)
            {
                int i = random.Next(0, incorrects.Count);
                incorrectSet.Add(i);
            }
            int[] incorrectPair = new int[2];
            incorrectSet.CopyTo(incorrectPair);

            int incorrectSingle = random.Next(0, incorrects.Count);

            // thisAnswer indexes the chosen list, e.g. the first list with answer index 1 gives
            // XandZonly, so X and Z are true and Y is false.
            XyzAnswerPossibilities style = thisStyle[this.thisAnswer];

            switch (style)
            {
                // Options that name positions are not shuffled, since the slots carry the answer.
                case XyzAnswerPossibilities.OnlyX:
                    x = corrects[correctSingle];
                    y = incorrects[incorrectPair[0]];
                    z = incorrects[incorrectPair[1]];
                    break;
                case XyzAnswerPossibilities.OnlyY:
                    y = corrects[correctSingle];
                    x = incorrects[incorrectPair[0]];
                    z = incorrects[incorrectPair[1]];
                    break;
                case XyzAnswerPossibilities.OnlyZ:
                    z = corrects[correctSingle];
                    x = incorrects[incorrectPair[0]];
                    y = incorrects[incorrectPair[1]];
                    break;
                case XyzAnswerPossibilities.XandYonly:
                    x = corrects[correctPair[0]];
                    y = corrects[correctPair[1]];
                    z = incorrects[incorrectSingle];
                    break;
                case XyzAnswerPossibilities.XandZonly:
                    x = corrects[correctPair[0]];
                    z = corrects[correctPair[1]];
                    y = incorrects[incorrectSingle];
                    break;
                case XyzAnswerPossibilities.YandZonly:
                    y = corrects[correctPair[0]];
                    z = corrects[correctPair[1]];
                    x = incorrects[incorrectSingle];
                    break;
                case XyzAnswerPossibilities.AllOfXYZ:
                    // The first three entries of the pool are used, not random ones; only their
                    // order is shuffled.
                    x = corrects[0];
                    y = corrects[1];
                    z = corrects[2];
                    Helpers.Shuffle(ref x, ref y, ref z, random);
                    break;
                case XyzAnswerPossibilities.NoneOfXYZ:
                    x = incorrects[0];
                    y = incorrects[1];
                    z = incorrects[2];
                    Helpers.Shuffle(ref x, ref y, ref z, random);
                    break;
                case XyzAnswerPossibilities.NoneOrOne:
                    // A coin toss picks either none true (the first three false statements) or
                    // exactly one true; the shuffle then hides which slot holds it.
                    var b = random.NextDouble() > 0.5;

                    if (b)
                    {
                        x = incorrects[0];
                        y = incorrects[1];
                        z = incorrects[2];
                    }
                    else
                    {
                        x = corrects[correctSingle];
                        y = incorrects[incorrectPair[0]];
                        z = incorrects[incorrectPair[1]];
                    }

                    Helpers.Shuffle(ref x, ref y, ref z, random);
                    break;

                case XyzAnswerPossibilities.TwoOrMore:
                    // A coin toss picks either two random trues with one false or the first three
                    // true statements; both satisfy TwoOrMore.
                    var a = random.NextDouble() > 0.5;

                    if (a)
                    {
                        x = corrects[correctPair[0]];
                        y = corrects[correctPair[1]];
                        z = incorrects[incorrectSingle];
                    }
                    else
                    {
                        x = corrects[0];
                        y = corrects[1];
                        z = corrects[2];
                    }

                    Helpers.Shuffle(ref x, ref y, ref z, random);
                    break;
            }
        }
    }
}
