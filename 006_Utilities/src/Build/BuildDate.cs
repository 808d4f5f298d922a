/*
 * Builds a version string from the link timestamp in the PE header of the calling assembly's file,
 * read as seconds since 1970.
 */
using System;
using System.IO;
using System.Reflection;

namespace Utilities.Build
{
	static class BuildDate
	{
		private static DateTime LinkerTimestamp
		{
			get
			{
				string filePath = Assembly.GetCallingAssembly().Location;
				const int c_PeHeaderOffset = 60;
				byte[] b = new byte[2048];
				Stream s = null;

				try
				{
					s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
					s.Read(b, 0, 2048);
				}
				finally
				{
					if (s != null)
					{
						s.Close();
					}
				}

				int i = BitConverter.ToInt32(b, c_PeHeaderOffset);
				// The timestamp sits 8 bytes into the PE header, so that header must start within
				// the 2048 bytes read.
				int secondsSince1970 = BitConverter.ToInt32(b, i + 8);
				DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
				dt = dt.AddSeconds(secondsSince1970);

				return dt;
			}
		}
		internal static string DateVersion
		{
			get { return LinkerTimestamp.ToString("y.MM.dd.HHmm"); }
		}
	}
}
