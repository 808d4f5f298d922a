/*
 * A numerical question on √(n²+1) for n from 2 to 9, accepting ±0.01: n=3 asks √10 ≈ 3.162,
 * accepting 3.15 to 3.17.
 */
using System;
namespace Utilities.Courses {
public partial class QHelper : IQHelper {
public static QuestionBase Quest_sqrt(Random random, bool isProof)
{
    int n = random.Next(2, 10);
    var q = new NumericalQuestion(random, isProof);
    q.Id = "sqrt";
    q.Marks = 2;
    q.Stem = string.Format("What is the square root of {0}? (two decimals)", n * n + 1);
    double r = Math.Sqrt(n * n + 1);
    q.AnsGTE = (r - 0.01).ToString("0.00");
    q.AnsLTE = (r + 0.01).ToString("0.00");
    return q;
}
}
}
