using System;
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
        }

        public override string GetQuestion(Action<string, ushort> registerAnswer)
        {
            var question = new StringBuilder();

            if (corrects.Count + incorrects.Count >= 3)
            {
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
        }
    }
}
