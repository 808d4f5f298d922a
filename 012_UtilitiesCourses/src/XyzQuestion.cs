using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Utilities.Courses
{
    public class XyzQuestion : XyzQuestionBase
    {
        protected readonly string answerOptions;

        public XyzQuestion(Random random, bool isProof = false)
            : base(random, isProof)
        {
            thisStyle = random.NextDouble() > 0.5 ? style1 : style2;
            answerOptions = GetAnswerOptions();
        }

        public override string GetQuestion(Action<string, ushort> registerAnswer)
        {
            var question = new StringBuilder();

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

            var hs11 = new HashSet<int>();
            while (hs11.Count < 2)
            {
                int i = random.Next(0, corrects.Count);
                hs11.Add(i);
            }
            int[] combo11 = new int[2];
            hs11.CopyTo(combo11);

            int clone11 = random.Next(0, corrects.Count);

            var hs12 = new HashSet<int>();
            while (hs12.Count < 2)
            {
                int i = random.Next(0, incorrects.Count);
                hs12.Add(i);
            }
            int[] combo12 = new int[2];
            hs12.CopyTo(combo12);

            int clone12 = random.Next(0, incorrects.Count);

            XyzAnswerPossibilities style = thisStyle[this.thisAnswer];

            switch (style)
            {
                case XyzAnswerPossibilities.OnlyX:
                    x = corrects[clone11];
                    y = incorrects[combo12[0]];
                    z = incorrects[combo12[1]];
                    break;
                case XyzAnswerPossibilities.OnlyY:
                    y = corrects[clone11];
                    x = incorrects[combo12[0]];
                    z = incorrects[combo12[1]];
                    break;
                case XyzAnswerPossibilities.OnlyZ:
                    z = corrects[clone11];
                    x = incorrects[combo12[0]];
                    y = incorrects[combo12[1]];
                    break;
                case XyzAnswerPossibilities.XandYonly:
                    x = corrects[combo11[0]];
                    y = corrects[combo11[1]];
                    z = incorrects[clone12];
                    break;
                case XyzAnswerPossibilities.XandZonly:
                    x = corrects[combo11[0]];
                    z = corrects[combo11[1]];
                    y = incorrects[clone12];
                    break;
                case XyzAnswerPossibilities.YandZonly:
                    y = corrects[combo11[0]];
                    z = corrects[combo11[1]];
                    x = incorrects[clone12];
                    break;
                case XyzAnswerPossibilities.AllOfXYZ:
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
                    var b = random.NextDouble() > 0.5;

                    if (b)
                    {
                        x = incorrects[0];
                        y = incorrects[1];
                        z = incorrects[2];
                    }
                    else
                    {
                        x = corrects[clone11];
                        y = incorrects[combo12[0]];
                        z = incorrects[combo12[1]];
                    }

                    Helpers.Shuffle(ref x, ref y, ref z, random);
                    break;

                case XyzAnswerPossibilities.TwoOrMore:
                    var a = random.NextDouble() > 0.5;

                    if (a)
                    {
                        x = corrects[combo11[0]];
                        y = corrects[combo11[1]];
                        z = incorrects[clone12];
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
