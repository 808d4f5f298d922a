/*
 * Holds one student's identity and per-question answers, scores them against the expected answers,
 * and writes the results as a tab-separated summary line, a comma-separated row of per-question
 * marks, and a per-student text file. QInfo must already hold each question's expected answer and
 * mark before PopulateSubmittedAnswers runs, because that method walks QInfo and takes two answer
 * characters per entry. Print and SaveDetails compare SubmittedAnswer with ExpectedAnswer again
 * rather than storing a per-question score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utilities.Courses
{
    /// <summary>
    /// Holds information about one student's answer
    /// </summary>
    public class AnswerSheetProxy
    {
        /// <summary>
        /// The list order is the question order; entry i takes characters 2i and 2i+1 of the answer
        /// code string.
        /// </summary>
        public List<QuestionInfo> QInfo = new List<QuestionInfo>();

        public string StudentId { get; set; }

        public string Surname { get; set; }

        public string Firstname { get; set; }

        public string MiddleInitial { get; set; }

        public string CourseCode { get; set; }

        public string Version { get; set; }

        public uint TotalMarks { get; set; }

        public void PopulateSubmittedAnswers(string ansCodes)
        {
            for (int i = 0; i < QInfo.Count; i++)
            {
                var qi= QInfo[i];
                // For example, with ansCodes "0102", question index 2 needs length 6, so its code
                // is empty and the submitted answer becomes 0; with "010204" its code is "04",
                // which parses to 4.
                var code = ansCodes.Length >= i * 2 + 2 ? ansCodes.Substring(i * 2, 2) : string.Empty;
                qi.SubmittedAnswer = uint.TryParse(code, out uint submitted) ? submitted : 0;
                // TotalMarks is added to and never reset, so calling this method twice doubles the
                // total.
                TotalMarks += qi.SubmittedAnswer == qi.ExpectedAnswer ? qi.Mark : 0;
            }
        }

        public void Print(StringBuilder sb)
        {
            sb.Append(StudentId + ",");
            for (int i = 0; i < QInfo.Count; i++)
            {
                var qi = QInfo[i];
                var qmark = qi.SubmittedAnswer == qi.ExpectedAnswer ? qi.Mark : 0;
                // Every mark is followed by a comma, so each row ends with a trailing comma before
                // the line break.
                sb.Append(string.Format("{0},", qmark));
            }
            sb.AppendLine();
        }

        public void PrintSummary()
        {
            Console.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                StudentId, Surname, Firstname, MiddleInitial, Version, TotalMarks));
        }

        public void PrintSummary(StringBuilder sb)
        {
            sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                StudentId, Surname, Firstname, MiddleInitial, Version, TotalMarks));
        }

        /// <summary>
        /// save a detailed analysis in the results folder specified in 'path'
        /// </summary>
        public void SaveDetails(string path, bool addExpected)
        {
            try
            {
                Directory.CreateDirectory(path);
                var sb = new StringBuilder();
                // The file is named after StudentId; ChangeExtension replaces any text after a
                // final dot in the id with "txt".
                var fn = Path.ChangeExtension(Path.Combine(path, StudentId), "txt");

                sb.AppendLine(Surname + ", " + Firstname + " " + MiddleInitial);
                sb.AppendLine(StudentId ?? "");
                sb.AppendLine(Version ?? "");
                sb.AppendLine();

                for (int i = 0; i < QInfo.Count; i++)
                {
                    var qi = QInfo[i];

                    sb.AppendLine(string.Format("Question {0} [{1} mark]:", 1 + i, qi.Mark));
                    sb.AppendLine("\tYour answer: " + CodeToOption(qi.SubmittedAnswer));
                    if (addExpected)
                    {
                        sb.AppendLine("\tExpected answer: " + CodeToOption(qi.ExpectedAnswer));
                        if (qi.SubmittedAnswer == qi.ExpectedAnswer)
                        {
                            sb.AppendLine("\t*** Well done!! ***");
                        }
                    }
                }
                
                File.WriteAllText(fn, sb.ToString());
            }
            catch (Exception ex)
            {
                // The exception is only reported and not rethrown, so the caller goes on to the
                // next sheet.
                Console.WriteLine("Exception seen: $" + ex.Message);
            }
        }

        /// <summary>
        /// Answer codes are single bit values, 1, 2, 4, 8 and 16 for A to E. Any other value gives
        /// "X", including 0 (a missing or unparsable answer) and combined bits such as 3.
        /// </summary>
        public static string CodeToOption(uint code)
        {
            switch (code)
            {
                case 1: return "A";
                case 2: return "B";
                case 4: return "C";
                case 8: return "D";
                case 16: return "E";
            }

            return "X";
        }
    }
}
