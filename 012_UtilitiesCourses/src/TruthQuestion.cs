/*
 * Five-option question, A to E. One true statement sits at the preset correct index and four
 * distinct false statements fill the other slots, rendered as an HTML list. A registerAnswer
 * callback, when given, receives the answer bitmask and the marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Utilities.Courses
{
    public class TruthQuestion : TrueFalseQuestion
    {
        public TruthQuestion(Random random, bool isProof = false)
            : base(random, isProof)
        {
        }

        public override string GetQuestion(Action<string, ushort> registerAnswer)
        {
            var question = new StringBuilder();

            // Needs one true statement and at least four false ones, so the four other slots can
            // hold distinct statements.
            if (incorrects.Count >= 4 && corrects.Count > 0)
            {
                var hs = new HashSet<int>();

                // Draws until four distinct indices are collected; the pool-size check above
                // guarantees the loop ends.
                while (hs.Count < 4)
                {
                    int i = random.Next(0, incorrects.Count);
                    hs.Add(i);
                }

                int[] falseRandoms = new int[4];
                hs.CopyTo(falseRandoms);

                int truthRandom = random.Next(0, corrects.Count);

                AnswerOptions = new string[5];


                // j advances only on the slots that are filled, so exactly four false statements
                // are used. Example with thisAnswer 2: slots 0, 1, 3 and 4 take falseRandoms[0] to
                // [3], and slot 2 gets the true statement.
                for (int i = 0, j = 0; i < AnswerOptions.Length; i++)
                {
                    if (i != thisAnswer)
                    {
                        AnswerOptions[i] = incorrects[falseRandoms[j++]];
                    }
                }

                AnswerOptions[thisAnswer] = corrects[truthRandom];


                question.AppendLine("<div class='qstem'>");
                base.AddMark(question);
                question.AppendLine(Stem + "\n");
                question.AppendLine("</div>");
                question.AppendLine("<ol type='A' class='qanswers'>");

                foreach (var constituent in AnswerOptions)
                {
                    // Encoding happens only when HtmlEncodeAnswers is set; otherwise the text
                    // enters the markup as it is.
                    string encodedAnswerForm = HtmlEncodeAnswers ? HttpUtility.HtmlEncode(constituent) : constituent;

                    // Constant-width font wins when both layout flags are set.
                    if (this.AnswersInConstantWidthFont)
                    {
                        question.AppendFormat("<li class='ansInCode'><code>{0}</code></li>\n", encodedAnswerForm);
                    }
                    else if (this.AnswersInPreTag)
                    {
                        question.AppendFormat("<li class='ansInPre'><pre>{0}</pre></li>\n", encodedAnswerForm);
                    }
                    else
                    {
                        question.AppendFormat("<li class='ansStd'>{0}</li>\n", encodedAnswerForm);
                    }
                }

                question.AppendLine("</ol>");

                if (registerAnswer != null)
                {
                    // The callback gets the bitmask string, e.g. thisAnswer 2 gives "4", which
                    // Helpers.AnswerOption maps back to "C".
                    registerAnswer(Helpers.AnswerCode(this.thisAnswer), this.Marks);
                }
            }
            else
            {
                // An empty true pool is reported first; otherwise the message is about the false
                // pool being too small.
                string e = corrects.Count == 0 ? string.Format("{0}: The true statement pool should have a minimum of {1} statement.", this.Id, 1)
                    : string.Format("{0}: The false statement pool should have a minimum of {1} statements.", this.Id, 4);
                question.AppendLine(e);
                throw new Exception(e);
            }

            return question.ToString();
        }
    }
}
