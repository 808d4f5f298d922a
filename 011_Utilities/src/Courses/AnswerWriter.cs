/*
 * Writes answer lines to a caller-owned StreamWriter as tab-separated question number, text and
 * mark, numbering from 1 per writer.
 */
using System.IO;

namespace Utilities.Courses
{
    public class AnswerWriter
    {
        private readonly StreamWriter sw;
        private int qid;

        public AnswerWriter (StreamWriter sw)
        {
            this.sw = sw;
            this.qid = 1;
        }

        public void Write (string s, ushort mark)
        {
            sw.WriteLine("{0}\t{1}\t{2}", this.qid, s, mark);
            ++this.qid;
        }
    }
}
