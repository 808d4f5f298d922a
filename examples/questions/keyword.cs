/*
 * A short-text question worth one mark that accepts either listed keyword, matched
 * case-sensitively when exported to QTI.
 */
using System;
namespace Utilities.Courses {
public partial class QHelper : IQHelper {
public static QuestionBase Quest_keyword(Random random, bool isProof)
{
    var q = new ShortTextQuestion(random, isProof);
    q.Id = "keyword";
    q.Marks = 1;
    q.Stem = "Which C# keyword declares a class that cannot be inherited?";
    q.Answers.Add("sealed");
    q.Answers.Add("static");
    return q;
}
}
}
