using System;
using System.IO;
using System.Reflection;

namespace Utilities.Build
{
	/// <summary>Utility class to get the date of when the build was created.</summary>
	internal static class BuildDate
	{
		/// <summary>Get the build date of the current assembly.</summary>
		private static DateTime LinkerTimestamp
		{
			get
			{
				string filePath = Assembly.GetCallingAssembly().Location;
				const int c_PeHeaderOffset = 60;
				const int c_LinkerTimestampOffset = 8;
				var buffer = new byte[2048];

				using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
					stream.Read(buffer, 0, 2048);

				int offset = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
				int secondsSince1970 = BitConverter.ToInt32(buffer, offset + c_LinkerTimestampOffset);
				DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
				dt = dt.AddSeconds(secondsSince1970);

				return dt;
			}
		}

		/// <summary>Generate the date/time only version string.</summary>
		internal static string DateVersion
		{
			get
			{
				return LinkerTimestamp.ToString("y.MM.dd.HHmm");
			}
		}
	}
}
