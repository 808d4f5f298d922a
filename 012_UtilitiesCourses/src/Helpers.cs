/*
 * Static helpers shared by the question classes. They turn answer letters or indices into a
 * bitmask string and single-bit masks back into a letter, and they shuffle three strings. They
 * also compile a C# source file into a temporary DLL from which a QuestionBase is built by
 * reflection. AssemblyFromSource must run first, and the path it returns (null on failure) is what
 * QuestionFromAssembly loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.CodeDom.Compiler;

namespace Utilities.Courses
{
    public static class Helpers
    {
        /// <summary>
        /// Each letter becomes its offset from 'A' ('A'→0, 'C'→2), and the int overload builds the
        /// mask, so AnswerCode('A','C') yields "5".
        /// </summary>
        public static string AnswerCode(params char[] letters)
        {
            var codes = new int[letters.Length];

            for (int i = 0; i < letters.Length; i++)
            {
                codes[i] = letters[i] - 'A';
            }

            return AnswerCode(codes);
        }

        /// <summary>
        /// Sets bit 1&lt;&lt;index for each index and returns the decimal string. Repeated indices
        /// set the same bit, and no indices give "0". Example: indices 0 and 2 give 1|4 = 5, so
        /// "5"; a single index 2 gives "4".
        /// </summary>
        public static string AnswerCode(params int[] code)
        {
            var ans = 0;

            for (int i = 0; i < code.Length; i++)
            {
                ans |= (1 << code[i]);
            }

            return ans.ToString();
        }

        /// <summary>
        /// int.Parse throws on text that is not an integer, so pass strings such as those
        /// AnswerCode produces.
        /// </summary>
        public static string AnswerOption(string answerCode)
        {
            return AnswerOption(int.Parse(answerCode));
        }

        /// <summary>
        /// Only masks with exactly one of the five lowest bits set map to a letter (1→A … 16→E).
        /// Multi-answer masks such as 5, zero and every other value give "X".
        /// </summary>
        public static string AnswerOption(int answerCode)
        {
            switch (answerCode)
            {
                case 1:
                    return "A";
                case 2:
                    return "B";
                case 4:
                    return "C";
                case 8:
                    return "D";
                case 16:
                    return "E";
                default:
                    return "X";
            }
        }

        /// <summary>
        /// Orders the three values by a random key drawn once per element and writes them back, so
        /// the same three strings come out in a random order.
        /// </summary>
        public static void Shuffle(ref string x1, ref string x2, ref string x3, Random random)
        {
            string[] o = (new string[] { x1, x2, x3 }).OrderBy(x => random.Next()).ToArray();
            x1 = o[0];
            x2 = o[1];
            x3 = o[2];
        }

        public static string AssemblyFromSource(string sourceFile, string[] refs)
        {
            string assembly = null;
            // A fresh GUID file name in the temp folder keeps separate compilations from
            // overwriting each other's output.
            string outputAssembly = Path.GetTempPath() + Guid.NewGuid().ToString() + ".dll";
            string result = CompileSource(File.ReadAllText(sourceFile), outputAssembly, refs);
            // CompileSource signals success with an empty error string.
            if (string.IsNullOrEmpty(result)) // successful
            {
                assembly = outputAssembly;
            }
            else
            {
                Console.WriteLine("File " + sourceFile + " cannot be compiled:\n" + result);
            }

            return assembly;
        }

        /// <summary>
        /// Loads the DLL and, for each type assignable to IQHelper, creates an instance. It then
        /// invokes that type's public methods whose return type is QuestionBase as static methods,
        /// with a Random seeded by seed and isProof false. The same seed gives the same Random
        /// sequence and so the same question. The break leaves only the method loop, so a later
        /// matching type replaces an earlier result. The result is null when nothing matches.
        /// </summary>
        public static QuestionBase QuestionFromAssembly(string targetAssembly, int seed)
        {
            // Create question
            QuestionBase question = null;

            var assembly = Assembly.LoadFrom(targetAssembly);
            var types = assembly.GetTypes();

            foreach (Type type in types)
            {
                if (typeof(IQHelper).IsAssignableFrom(type))
                {
                    Activator.CreateInstance(type);
                    var methods = type.GetMethods();

                    foreach (var m in methods)
                    {
                        if (m.ReturnType == typeof(QuestionBase))
                        {
                            var parameters = new object[] { new Random(seed), false };
                            var o = m.Invoke(null, parameters);
                            if (o is QuestionBase)
                            {
                                question = o as QuestionBase;
                                break;
                            }
                        }
                    }
                }
            }

            return question;
        }

        private static string CompileSource(string sourceCode, string targetAssembly, string[] refs)
        {
            CodeDomProvider codeProvider = CodeDomProvider.CreateProvider("CSharp");

            CompilerParameters compilerParams = new CompilerParameters();
            // Dynamic assemblies have no file location, so they are left out. Every other loaded
            // assembly is passed to the compiler, so the source can use the host's types.
            var runtimeAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.Location);
            var existing = new List<string>();

            foreach (string assembly in runtimeAssemblies)
            {
                string fileName = Path.GetFileName(assembly);
                existing.Add(fileName);
                compilerParams.ReferencedAssemblies.Add(assembly);
            }

            if (refs != null)
            {
                foreach (string r in refs)
                {
                    // existing holds bare file names, so an extra reference is skipped only when
                    // it is written as a file name matching a loaded assembly; a full path is
                    // always added.
                    if (!existing.Contains(r))
                    {
                        compilerParams.ReferencedAssemblies.Add(r);
                    }
                }
            }

            // Writing the output to disk at targetAssembly is what lets QuestionFromAssembly load
            // it by path later.
            compilerParams.GenerateInMemory = false;
            compilerParams.OutputAssembly = targetAssembly;

            CompilerResults results = codeProvider.CompileAssemblyFromSource(compilerParams, sourceCode);

            StringBuilder errors = new StringBuilder();
            // Once there is at least one error, every entry in the collection, warnings included,
            // is written as "Line N: text", one per line.
            if (results.Errors.HasErrors)
            {
                foreach (CompilerError error in results.Errors)
                {
                    errors.Append("Line ");
                    errors.Append(error.Line);
                    errors.Append(": ");
                    errors.Append(error.ErrorText);
                    errors.AppendLine();
                }
            }

            return errors.ToString();
        }

        /// <summary>
        /// Returns hexadecimal presentation of binary array.
        /// </summary>
        public static string GetHex(byte[] ba)
        {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < ba.Length; i++)
            {
                // Two uppercase hex digits per byte, e.g. {0x0A, 0xFF} gives "0AFF"; an empty
                // array gives "".
                sb.AppendFormat("{0:X2}", ba[i]);
            }
            return sb.ToString();
        }
    }
}
