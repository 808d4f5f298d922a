using System;
using Utilities.CommandLine;

using static System.Console;
using Utilities.Build;
using Utilities.Extensions;

namespace Utilities.Courses
{
    /// <summary>
    /// Holds information about a question
    /// </summary>
    public class QuestionInfo
    {
        /// <summary>
        /// expected answer to this question
        /// </summary>
        public uint ExpectedAnswer { get; set; }

        /// <summary>
        /// the answer submitted by the student for this question
        /// </summary>
        public uint SubmittedAnswer { get; set; }

        /// <summary>
        /// the mark attributed to the answer to this question
        /// </summary>
        public uint Mark { get; set; }
    }
}
