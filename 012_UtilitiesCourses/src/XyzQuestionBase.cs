/*
 * Shared logic for questions that show three statements labelled X, Y and Z and ask which
 * combination is true. It keeps two five-option answer lists, each as an enum array with a
 * parallel array of display text. thisStyle points at one of them, and thisAnswer indexes it to
 * give the option that must hold. Subclasses implement GetXyz(out, out, out) to fill the
 * statements. The public GetXyz renders them, and GetAnswerOptions renders the option list.
 */
using System;
using System.Text;
using System.Web;

namespace Utilities.Courses
{
    public abstract class XyzQuestionBase : TrueFalseQuestion
    {
        public enum XyzAnswerPossibilities
        {
            OnlyX,
            OnlyY,
            OnlyZ,
            XandYonly,
            XandZonly,
            YandZonly,
            NoneOfXYZ,
            AllOfXYZ,
            NoneOrOne,
            TwoOrMore
        }

        /// <summary>
        /// Assigned one of the exact style1 or style2 instances. The Equals checks below compare
        /// array references, so a copied array would match neither.
        /// </summary>
        protected XyzAnswerPossibilities[] thisStyle;
        protected readonly XyzAnswerPossibilities[] style1;
        protected readonly XyzAnswerPossibilities[] style2;
        protected readonly string[] XyzAnswerListStyle1;
        protected readonly string[] XyzAnswerListStyle2;
        protected abstract void GetXyz(out string x, out string y, out string z);

        public XyzQuestionBase(Random random, bool isProof)
            : base(random, isProof)
        {
            // Each enum array lines up with its text array, so index i is option letter A + i. For
            // example, index 3 here is AllOfXYZ, shown as "D. All of X, Y, and Z".
            style1 = new[]
            {
                XyzAnswerPossibilities.XandYonly,
                XyzAnswerPossibilities.XandZonly,
                XyzAnswerPossibilities.YandZonly,
                XyzAnswerPossibilities.AllOfXYZ,
                XyzAnswerPossibilities.NoneOrOne
            };

            XyzAnswerListStyle1 = new[]
            {
                "X and Y only",
                "X and Z only",
                "Y and Z only",
                "All of X, Y, and Z",
                "None, or only one of X, Y, and Z"
            };


            // Each list's five options split all eight true/false combinations of X, Y and Z with
            // no overlap, so exactly one option is correct for any statements drawn.
            style2 = new[]
            {
                XyzAnswerPossibilities.OnlyX,
                XyzAnswerPossibilities.OnlyY,
                XyzAnswerPossibilities.OnlyZ,
                XyzAnswerPossibilities.NoneOfXYZ,
                XyzAnswerPossibilities.TwoOrMore
            };

            XyzAnswerListStyle2 = new[]
            {
                "X only",
                "Y only",
                "Z only",
                "None of X, Y, and Z",
                "All, or two of X, Y, and Z"
            };
        }

        public XyzAnswerPossibilities[] XyzStyle { get { return thisStyle; } }

        /// <summary>
        /// Returns the second list's text whenever thisStyle is not style1.
        /// </summary>
        public string[] XyzAnswerList
        {
            get
            {
                if (thisStyle.Equals(style1))
                {
                    return XyzAnswerListStyle1;
                }

                return XyzAnswerListStyle2;
            }
        }

        public string GetXyz()
        {
            var question = new StringBuilder();

            string xm, ym, zm;

            GetXyz(out xm, out ym, out zm);

            // AnswerOptions receives the raw X, Y and Z texts before encoding, not the five option
            // labels.
            AnswerOptions = new string[] { xm, ym, zm };

            string x = HtmlEncodeAnswers ? HttpUtility.HtmlEncode(xm) : xm;
            string y = HtmlEncodeAnswers ? HttpUtility.HtmlEncode(ym) : ym;
            string z = HtmlEncodeAnswers ? HttpUtility.HtmlEncode(zm) : zm;

            question.AppendLine("<div class='qstem'>");
            base.AddMark(question);
            question.AppendLine(Stem + "\n");
            question.AppendLine("</div>");

            if (AnswersInConstantWidthFont)
            {
                // start='24' makes the uppercase-letter list begin at X, the 24th letter, so the
                // items read X, Y, Z. Constant-width font wins when both layout flags are set.
                question.AppendLine("<ol type='A' start='24' class='xyz'>");
                question.AppendFormat("<li class='ansInCode'><code>{0}</code></li>\n", x);
                question.AppendFormat("<li class='ansInCode'><code>{0}</code></li>\n", y);
                question.AppendFormat("<li class='ansInCode'><code>{0}</code></li>\n", z);
                question.AppendLine("</ol>");
            }
            else if (AnswersInPreTag)
            {
                question.AppendLine("<ol type='A' start='24' class='xyz'>");
                question.AppendFormat("<li class='ansInPre'><pre>{0}</pre></li>\n", x);
                question.AppendFormat("<li class='ansInPre'><pre>{0}</pre></li>\n", y);
                question.AppendFormat("<li class='ansInPre'><pre>{0}</pre></li>\n", z);
                question.AppendLine("</ol>");
            }
            else
            {
                question.AppendLine("<ol type='A' start='24' class='xyz'>");
                question.AppendFormat("<li class='ansStd'>{0}</li>\n", x);
                question.AppendFormat("<li class='ansStd'>{0}</li>\n", y);
                question.AppendFormat("<li class='ansStd'>{0}</li>\n", z);
                question.AppendLine("</ol>");
            }

            return question.ToString();
        }

        protected string GetAnswerOptions()
        {
            var sb = new StringBuilder();
            sb.AppendLine("<ol type='A' class='qanswers'>");

            // If thisStyle matches neither list, only the empty list tags are returned.
            if (thisStyle.Equals(style1))
            {
                for (int i = 0; i < XyzAnswerListStyle1.Length; i++)
                    sb.AppendLine("<li class='ansStd'>" + XyzAnswerListStyle1[i] + "</li>");
            }
            else if (thisStyle.Equals(style2))
            {
                for (int i = 0; i < XyzAnswerListStyle2.Length; i++)
                    sb.AppendLine("<li class='ansStd'>" + XyzAnswerListStyle2[i] + "</li>");
            }

            sb.AppendLine("</ol>");
            return sb.ToString();
        }
    }
}
