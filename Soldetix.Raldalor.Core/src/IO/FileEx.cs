using System;
using System.Collections.Generic;
using System.IO;

namespace Soldetix.Raldalor.IO
{
	public static class FileEx
	{
		/// <summary>
		/// Löscht die Datei mit dem angegebenen Namen.
		/// Wirft bei Fehlern keine <see cref="Exception"/>.
		/// </summary>
		/// <param name="filename">Der Name der zu löschenden Datei.</param>
		public static void DeleteFileNoExc(string filename)
		{
			// Any failure, such as the file being locked or access being denied, is swallowed, so
			// the caller cannot tell whether the file is gone.
			try
			{
				// The existence check avoids attempting deletion of a missing file; a file removed
				// between the check and the delete still ends up silently ignored.
				if (File.Exists(filename)) File.Delete(filename);
			}
			catch { }
		}

		/// <summary>
		/// Gets the file names of the files in the specified directory that match the specified search pattern.
		/// </summary>
		/// <param name="directory">The path to the directory to search.</param>
		/// <param name="searchPattern">The search string to match against the names of files in path.
		/// The parameter cannot end in two periods ("..") nor contain two periods ("..") followed by <see cref="Path.DirectorySeparatorChar"/> 
		/// or <see cref="Path.AltDirectorySeparatorChar"/>, nor can it contain any of the characters in <see cref="Path.InvalidPathChars">Path.InvalidPathChars</see>.</param>
		/// <returns>A 0 element array if no files match, or an array containing the names of files in the specified directory that match the specified search pattern.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> or <paramref name="searchPattern"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="directory"/> or <paramref name="searchPattern"/> is invalid.</exception>
		/// <exception cref="IOException">An I/O error occurs.</exception>
		/// <exception cref="NotSupportedException">Invalid search pattern. For example, "abc....txt".</exception>
		/// <exception cref="PathTooLongException"><paramref name="directory"/> exceeds the system-defined maximum length.</exception>
		/// <exception cref="UnauthorizedAccessException">The caller does not have the required permissions.</exception>
		public static IEnumerable<string> EnumerateFiles(string directory, string searchPattern)
		{
			// Both null and empty strings are rejected here, so an empty directory or pattern
			// throws from this check before reaching Directory.GetFiles.
			if (string.IsNullOrEmpty(directory)) throw RaldalorAssert.StringParameterIsNull("FileEx.EnumerateFiles", "directory");
			if (string.IsNullOrEmpty(searchPattern)) throw RaldalorAssert.StringParameterIsNull("FileEx.EnumerateFiles", "searchPattern");
			// Because this is an iterator, the checks above and this listing run only when the
			// caller starts enumerating, not when EnumerateFiles is called. The whole listing is
			// read at once, so errors surface on the first MoveNext.
			string[] files = Directory.GetFiles(directory, searchPattern);
			foreach (string f in files) yield return f;
		}

		/// <summary>
		/// Vergleicht zwei Dateipfade.
		/// </summary>
		/// <remarks>
		/// Der Vergleich ignoriert Groß- und Kleinschreibung.
		/// </remarks>
		/// <param name="p1">Der erste Dateipfad.</param>
		/// <param name="p2">Der zweite Dateipfad.</param>
		/// <returns>Wenn die beiden Dateipfade übereinstimmen ist der Rückgabewert <b>true</b>.</returns>
		public static bool ComparePaths(string p1, string p2)
		{
			// Case is ignored under the current culture, and paths are compared as raw text, so
			// "a\b" and "a/b" differ.
			return string.Compare(p1, p2, true) == 0;
		}
	}
}
