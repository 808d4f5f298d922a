using System;

namespace Utilities.Courses
{        
    public class QHelper
    {
        // An example of how to build a question:
        // 1. Copy and paste this code to a new method to define a question. You'll need to mark the method public.
        // 2. Set the question code appropriately. This has to uniquely identify the question in the quiz.
        // 3. Set the mark for the question.
        // 5. Set the multiple choice stem.
        // 6. Set the correct choices
        // 7. Set the incorrect choices.
        // 8. Declare that you will use that method in your template file where you want the question to be added.
        // 
        // If you want a nominal number of marks to be registered, first create a method that writes something to an AnswerWriter.
        // Next pass that method to the registerAnswer variable in the signature below.
        public static string QId1(Random random, Action<string, ushort> registerAnswer)
        {
            var q = new XyzQuestion(random, false);
            q.Id = "QId1";
            q.Marks = 2;
            q.Stem = "?";
            q.AddCorrects("", "", "", "", "", "");
            q.AddIncorrects("", "", "", "", "", "");
            return q.GetQuestion(registerAnswer);
        }
    }
}
