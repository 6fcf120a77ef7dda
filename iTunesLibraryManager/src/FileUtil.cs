/*
 * Static string helpers for Windows file paths: checking for an absolute path, and splitting off
 * the extension, drive, file name or folder. Every split searches the whole string, not just the
 * last path segment. The slash converter turns the slash-separated text left after decoding a file
 * URL into backslash paths while keeping a leading UNC double slash.
 */
using System;
using System.Text.RegularExpressions;

namespace iTunesLibraryManager
{
	class FileUtil
	{
		public static bool IsValidAbsoluteFilePath(string path)
		{
			// Accepts a drive letter and colon, or a leading backslash, followed by a lone
			// backslash or backslash-led segments: "C:\" and "C:\Music\a.mp3" match, "Music\a.mp3"
			// does not.
			string regExpressionIsValidPath = "^(([a-zA-Z]\\:)|(\\\\))(\\\\{1}|((\\\\{1})[^\\\\/:*?<>\"|]([^/:*?<>\"|]*))+)$";

			Regex regEx = new Regex(regExpressionIsValidPath, RegexOptions.IgnoreCase | RegexOptions.Compiled);

			return regEx.IsMatch(path);
		}
        
		/// <summary>
		/// "song.mp3" gives "mp3", and a path with no dot gives null rather than an empty string.
		/// </summary>
		public static string getExtension(string path)
		{
			int i = path.LastIndexOf(".");
			if(i >= 0)
			{
				return path.Substring(i + 1);
			}
			
			return null;
		}

		public static string removeExtension(string path)
		{
			int i = path.LastIndexOf(".");
			if(i >= 0)
			{
				return path.Substring(0, i);
			}

			return path;
		}

		/// <summary>
		/// Double slashes are parked under a placeholder so that only single ones are converted:
		/// "//server/share/a.mp3" becomes "//server\share\a.mp3".
		/// </summary>
		public static string replaceSingleForwardSlashesWithBackSlashes(string path)
		{
			// the weird files have /using/ forward slash chars to separate the directory components
			string tempPath = path.Replace("//", "%2forwardslashes%");
            
			tempPath = tempPath.Replace("/", "\\");

			tempPath = tempPath.Replace("%2forwardslashes%", "//");

			return tempPath;
		}

	
		/// <summary>
		/// Only a ":\" at index 1 counts as a drive, so "C:\Music\a.mp3" becomes "Music\a.mp3" and
		/// UNC paths pass through unchanged.
		/// </summary>
		public static string removeDriveFromPath(string path)
		{
			// find the drive separator
			int driveLetterEndIndex = path.IndexOf(@":\");
			if(driveLetterEndIndex == 1) // i.e. the drive portion of the path (eg: C:) is first characters
			{
				/* remove the drive */
				path = path.Substring(driveLetterEndIndex + 2);
			}

			return path;
		}

		/// <summary>
		/// "C:\a\b.mp3" gives "b.mp3", and a path with no backslash gives null.
		/// </summary>
		public static string getFilenameFromPath(string path)
		{
			int i = path.LastIndexOf("\\");
			if(i >= 0)
			{
				return path.Substring(i + 1);
			}
			
			return null;
		}

		public static string getFolderFromPath(string path)
		{
			int i = path.LastIndexOf("\\");
			if(i >= 0)
			{
				return path.Substring(0, i);
			}
			
			return null;
		}
	}
}
