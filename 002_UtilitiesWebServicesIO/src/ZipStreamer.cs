using System.IO;
using System.IO.Compression;
using System.Text;

namespace Utilities.WebServices.IO
{
    public static class ZipStreamer
    {
        /// <summary>
        /// returns a ZipFileStream for the specified input
        /// </summary>
        /// <param name="ba">the input bytes to be zipped</param>
        /// <returns>a zipstream </returns>
        public static Stream GetZippedStream(byte[] ba)
        {
            Stream stream = new MemoryStream();
            using (var zip = new GZipStream(stream, CompressionMode.Compress, true))
            {
                zip.Write(ba, 0, ba.Length);
            }
            stream.Seek(0, SeekOrigin.Begin);
            return stream; 
        }

        /// <summary>
        /// returns a ZipFileStream for the specified input with the specified encoding
        /// </summary>
        /// <param name="s">the input string to be zipped</param>
        /// <param name="enc">the encoding to be used</param>
        /// <returns>a zipstream </returns>
        public static Stream GetZippedStream(string s, Encoding enc)
        {
            byte[] ba = new byte[0];
            if (!string.IsNullOrEmpty(s))
            {
                ba = enc.GetBytes(s);
            }
            return GetZippedStream(ba);
        }

        /// <summary>
        /// returns a ZipFileStream for the specified input with the UTF8 encoding
        /// </summary>
        /// <param name="s">the input string to be zipped</param>
        /// <returns>a zipstream </returns>
        public static Stream GetZippedStream(string s)
        {
            return GetZippedStream(s, Encoding.UTF8); 
        }
    }
}
