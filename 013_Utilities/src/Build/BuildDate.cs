/*
 * Reads the linker timestamp from the PE header of the calling assembly's file and turns it into a
 * dotted version string. DateVersion formats what LinkerTimestamp returns. LinkerTimestamp reads
 * the file's first 2048 bytes and adds the seconds it finds there to 1970-01-01.
 */
using System;

namespace Utilities.Build
{
    static class BuildDate
    {
        static DateTime LinkerTimestamp
        {
            get
            {
                string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;
                const int c_PeHeaderOffset = 60;
                const int c_LinkerTimestampOffset = 8;

                byte[] b = new byte[2048];
                System.IO.Stream s = null;

                try
                {
                    s = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    s.Read(b, 0, 2048);
                }
                finally
                {
                    if (s != null)
                    {
                        s.Close();
                    }
                }

                // Offset 60 holds the PE header's position, and the timestamp is 8 bytes past it.
                // Both must lie within the 2048 bytes read.
                int i = System.BitConverter.ToInt32(b, c_PeHeaderOffset);
                int secondsSince1970 = System.BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
                DateTime linkTimeStamp = new DateTime(1970, 1, 1, 0, 0, 0);
                linkTimeStamp = linkTimeStamp.AddSeconds(secondsSince1970);

                return linkTimeStamp;
            }
        }

        internal static string DateVersion
        {
            get
            {
                // For a link time of 2019-03-05 14:07, this gives "19.03.05.1407", because "y"
                // writes the year mod 100 without a leading zero.
                return LinkerTimestamp.ToString("y.MM.dd.HHmm");
            }
        }
    }
}
