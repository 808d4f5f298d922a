/*
 * Holds two helpers: a hex MD5 digest over one or more strings, and a console prompt that reads
 * typed text without echoing it.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Utilities.WebServices.IO
{
    public static class Globals
    {
        /// <summary>
        /// Computes the MD5 hash of the imput string
        /// </summary>
        /// <param name="input">input value to be hashed</param>
        /// <returns>returns a string containing the hash</returns>
        public static string GetMD5Hash(params string[] input)
        {
            MD5 md5 = MD5.Create();
            StringBuilder sbInputStr = new StringBuilder();
            for (int i = 0; i < input.Length; i++)
            {
                string ps = input[i];
                // A colon goes between inputs but not after the last one, so ("a","b") hashes the
                // UTF-8 text "a:b", and an empty array hashes the empty string.
                sbInputStr.AppendFormat((i == input.Length - 1) ? "{0}" : "{0}:", ps);
            }
            string inputStr = sbInputStr.ToString();
            byte[] inputBytes = Encoding.UTF8.GetBytes(inputStr);
            byte[] hash = md5.ComputeHash(inputBytes);
            sbInputStr.Clear();
            for (int i = 0; i < hash.Length; i++)
            {
                // Each of the 16 digest bytes becomes two lowercase hex digits, giving 32
                // characters.
                sbInputStr.Append(hash[i].ToString("x2"));
            }
            return sbInputStr.ToString();
        }
        public static string ReadPassword()
        {
            // This starts as null, so pressing Enter before typing any character, or after only
            // Backspaces, returns null rather than an empty string.
            string Password = null;
            while (true)
            {
                var key = Console.ReadKey(true);
                if (key.Key == ConsoleKey.Enter)
                    break;
                if (key.Key == ConsoleKey.Backspace)
                    Password = string.IsNullOrEmpty(Password) ? Password : Password.Remove(Password.Length - 1);
                else
                    Password += key.KeyChar;
            }
            // Keys are read without echo, so the Enter is never shown, and this line moves the
            // cursor to a new line.
            Console.WriteLine();

            return Password;
        }
    }
}
