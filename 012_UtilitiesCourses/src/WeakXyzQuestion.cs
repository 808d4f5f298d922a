/*
 * An X/Y/Z question that needs only three statements in total across both pools. The constructor
 * picks one of the two five-option answer lists at random. GetXyz works out how many of X, Y and Z
 * must be true for the preset answer and switches to the other list when the pools cannot supply
 * that count. It then draws the statements and places the true ones where the answer needs them.
 * GetQuestion renders the statements before the option list, so the list reflects any switch.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Utilities.Courses
{
    public class WeakXyzQuestion : XyzQuestionBase
    {
        public WeakXyzQuestion(Random random, bool isProof = false)
            : base(random, isProof)
        {
            thisStyle = random.NextDouble() > 0.5 ? style1 : style2;
        }

        public override string GetQuestion(Action<string, ushort> registerAnswer)
        {
            var question = new StringBuilder();

            // Three statements in total is only a first check; GetXyz can still throw when neither
            // list's option at the answer index can be built.
            if (corrects.Count + incorrects.Count >= 3)
            {
                question.AppendLine(GetXyz());
                // Must follow GetXyz, which may have changed thisStyle.
                question.AppendLine(GetAnswerOptions());

                if (registerAnswer != null)
                {
                    registerAnswer(Helpers.AnswerCode(this.thisAnswer), this.Marks);
                }
            }
            else
            {
                string e = string.Format("{0}: Together, true and false statement pools should have a minimum of {1} statements.", this.Id, 3);
                question.AppendLine(e);
                throw new Exception(e);
            }

            return question.ToString();
        }

        protected override void GetXyz(out string x, out string y, out string z)
        {
            x = y = z = "";

            // Example with one true and two false statements and answer index 4. Under the second
            // list, TwoOrMore needs two or three trues, so TrueCount gives -1 and the first list
            // is taken. There NoneOrOne allows one true, giving 1.
            int trues = TrueCount(thisStyle[this.thisAnswer]);
            if (trues < 0)
            {
                // the pools cannot make this option: the other answer list has another at the same place
                thisStyle = thisStyle.Equals(style1) ? style2 : style1;
                trues = TrueCount(thisStyle[this.thisAnswer]);
            }

            if (trues < 0)
            {
                // The letter comes from the bitmask, e.g. index 3 gives "8" and then "D".
                throw new Exception(string.Format("{0}: The true and false statement pools cannot make answer {1} in either answer list.", this.Id, Helpers.AnswerOption(Helpers.AnswerCode(this.thisAnswer))));
            }

            // the true statements first, then the false ones
            string[] s = corrects.OrderBy(c => random.Next()).Take(trues)
                .Concat(incorrects.OrderBy(c => random.Next()).Take(3 - trues)).ToArray();

            // The first trues entries of s are true, so each named option puts them in its named
            // slots: OnlyY puts the single true one in Y, and YandZonly puts two in Z and Y.
            // Options that do not fix positions are shuffled.
            switch (thisStyle[this.thisAnswer])
            {
                case XyzAnswerPossibilities.OnlyX:
                case XyzAnswerPossibilities.XandYonly:
                    x = s[0];
                    y = s[1];
                    z = s[2];
                    break;
                case XyzAnswerPossibilities.OnlyY:
                    y = s[0];
                    x = s[1];
                    z = s[2];
                    break;
                case XyzAnswerPossibilities.OnlyZ:
                case XyzAnswerPossibilities.YandZonly:
                    z = s[0];
                    y = s[1];
                    x = s[2];
                    break;
                case XyzAnswerPossibilities.XandZonly:
                    x = s[0];
                    z = s[1];
                    y = s[2];
                    break;
                default:
                    x = s[0];
                    y = s[1];
                    z = s[2];
                    Helpers.Shuffle(ref x, ref y, ref z, random);
                    break;
            }
        }

        // How many of X, Y and Z are true for the option, chosen at random where it allows two counts; -1 when the pools cannot make it.
        private int TrueCount(XyzAnswerPossibilities style)
        {
            int[] counts;

            switch (style)
            {
                case XyzAnswerPossibilities.OnlyX:
                case XyzAnswerPossibilities.OnlyY:
                case XyzAnswerPossibilities.OnlyZ:
                    counts = new[] { 1 };
                    break;
                case XyzAnswerPossibilities.XandYonly:
                case XyzAnswerPossibilities.XandZonly:
                case XyzAnswerPossibilities.YandZonly:
                    counts = new[] { 2 };
                    break;
                case XyzAnswerPossibilities.AllOfXYZ:
                    counts = new[] { 3 };
                    break;
                case XyzAnswerPossibilities.NoneOfXYZ:
                    counts = new[] { 0 };
                    break;
                case XyzAnswerPossibilities.NoneOrOne:
                    counts = new[] { 0, 1 };
                    break;
                default:
                    counts = new[] { 2, 3 };
                    break;
            }

            // Keeps only counts the pools can supply, needing t true and 3 - t false statements.
            // For TwoOrMore with two true and one false statement, 2 fits and 3 does not, so 2 is
            // returned.
            int[] possible = counts.Where(t => t <= corrects.Count && 3 - t <= incorrects.Count).ToArray();

            // When two counts fit, one is picked at random.
            return possible.Length == 0 ? -1 : possible[random.Next(possible.Length)];
        }
    }
}
