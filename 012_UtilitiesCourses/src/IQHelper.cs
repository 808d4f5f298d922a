namespace Utilities.Courses
{
    /// <summary>
    /// Marks the class of a question library whose static methods return its questions.
    /// </summary>
    public interface IQHelper
    {
    }
}
