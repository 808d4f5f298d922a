// Example coursework plug-in: a templated coursework whose numbers are drawn for each uid.
// Build: mcs -target:library -r:System.Web -r:<001 dll> -r:<012 dll> -out:hello/hello.DLL hello/hello.cs
using System.IO;
using System.Text;
using Utilities.Courses;

public class Hello : TemplatedCoursework
{
	/// <summary>
	/// Returns two numbers from 10 to 99, since Next's upper bound is exclusive, drawn from a fresh
	/// GetRandom(uid) on each call.
	/// </summary>
	int[] Numbers(uint uid)
	{
		var random = GetRandom(uid);
		return new[] { random.Next(10, 100), random.Next(10, 100) };
	}

	public string First(uint uid) => Numbers(uid)[0].ToString();

	public string Second(uint uid) => Numbers(uid)[1].ToString();

	/// <summary>
	/// Draws the pair twice, so it agrees with First and Second only while GetRandom gives the same
	/// sequence for a uid; 37 and 58 give "95".
	/// </summary>
	public string Sum(uint uid) => (Numbers(uid)[0] + Numbers(uid)[1]).ToString();

	public override string Answers(bool withAnswers, uint uid) => "1: " + (withAnswers ? Sum(uid) : "") + "\n";

	public override string MarkingResult(bool withAnswers, uint uid, string submission, out double mark)
	{
		ProcessAnswerFile(submission).TryGetValue("1", out string answer);
		// The mark is 1 or 0, never partial.
		mark = IntsEqual(answer, Sum(uid), 1) ? 1 : 0;
		return (withAnswers ? $"1: correct answer: [{Sum(uid)}]; your answer: [{answer}]\n" : "") + $"Your total marks: {mark}/1\n";
	}

	public override Stream Media(uint uid, out string mimeType, ref string fileExtension)
	{
		mimeType = "text/csv";
		fileExtension = "csv";
		return new MemoryStream(Encoding.UTF8.GetBytes($"first,second\n{First(uid)},{Second(uid)}\n"));
	}
}
