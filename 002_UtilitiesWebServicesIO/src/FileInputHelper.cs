/*
 * Turns folder and file names relative to a data root into full paths or file listings, and
 * returns null when a name fails the path check. The root is read again from the DataRoot app
 * setting on every call.
 */
using System;
using System.IO;
using System.Text;

namespace Utilities.WebServices.IO
{
    public static class FileInputHelper
    {
        public static string[] GetFiles(string folder)
        {
            string[] ret = null;
            if (CheckPath(folder))
            {
                ret = Directory.GetFiles(Path.Combine(GetRootFolder(), folder));
            }
            return ret;
        }

        public static string GetFileWithFullPath(string folder, string file)
        {
            string ret = null;
            // The folder is checked on its own and again with the file appended, so both must stay
            // inside the root.
            if (CheckPath(folder) && CheckPath(folder + "/" + file))
            {
                ret = Path.Combine(GetRootFolder(), folder, file);
            }
            return ret;
        }
        public static string GetFileWithFullPath(string file)
        {
            return CheckPath(file) ? Path.Combine(GetRootFolder(), file) : null;
        }

        private static string GetRootFolder()
        {
            ConfigReader cr = new ConfigReader();
            string root = cr.GetString("DataRoot", "C:/Data/");
            return root;
        }
        /// <summary>
        /// Rejects any backslash and any text that fails to parse as a file URI. It then accepts
        /// only paths whose resolved full path starts with the root plus a trailing separator,
        /// which stops a sibling such as C:/DataX from passing as C:/Data.
        /// </summary>
        private static bool CheckPath(string path)
        {
            bool ret = false;
            StringBuilder urlBuilder = new StringBuilder();
            urlBuilder.AppendFormat("file://{0}", path);
            string url = urlBuilder.ToString();
            if (url.IndexOf('\\') == -1)
            {
                try
                {
                    new Uri(url);
                    // the path must stay inside the data root
                    string root = Path.GetFullPath(GetRootFolder()).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
                    // With the default root on Windows, "../x" resolves to C:\x, which lacks the
                    // C:\Data\ prefix, so the result stays false.
                    ret = Path.GetFullPath(Path.Combine(root, path)).StartsWith(root, StringComparison.Ordinal);
                }
                catch (UriFormatException)
                {
                }
            }
            return ret;
        }

    }
}
