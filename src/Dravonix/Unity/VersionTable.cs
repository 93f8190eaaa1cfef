/*
 * Parses a resource version table, a header followed by alternating file name and MD5 lines, and
 * compares two tables to find which files to remove and which to fetch. Loading from a file or
 * bytes goes through ReadTable, which clears all state first, so a failed read leaves an empty
 * table with a null version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dravonix.Unity {
	internal partial class VersionTable {
		private string version;
		private int count;
		private readonly Dictionary<string, string> fileMd5 = new Dictionary<string, string>();

		public bool ReadTableFromFile(string file) {
			try {
				var lines = File.ReadAllLines(file);
				return ReadTable(lines);
			} catch (Exception e) {
				LogMan.Error(e);
				return false;
			}
		}

		public bool ReadTableFromByte(byte[] content) {
			var reader = new StreamReader(new MemoryStream(content));
			var lines = new List<string>();
			string bufferLine;
			while((bufferLine = reader.ReadLine()) != null) {
				lines.Add(bufferLine);
			}
			return ReadTable(lines.ToArray());
		}

		public bool IsAllFileExist(Func<string, bool> IsFileExist) {
			return fileMd5.Keys.All(IsFileExist);
		}

		/// <summary>
		/// A file is removed when only current lists it, and updated when it is new in to, its MD5
		/// differs, or IsFileExist reports it missing.
		/// </summary>
		public static void Difference(VersionTable current, VersionTable to, Func<string, bool> IsFileExist, out List<string> fileToRemove, out List<string> fileToUpdate) {
			Global.Assert(current != null && to != null && IsFileExist != null);
			Global.Assert(to.version != null);

			fileToRemove = new List<string>();
			fileToUpdate = new List<string>();

			foreach (var kv in current.fileMd5) {
				if (!to.fileMd5.ContainsKey(kv.Key)) {
					fileToRemove.Add(kv.Key);
				}
			}

			foreach (var kv in to.fileMd5) {
				if (!current.fileMd5.ContainsKey(kv.Key) || current.fileMd5[kv.Key] != to.fileMd5[kv.Key] || !IsFileExist(kv.Key)) {
					fileToUpdate.Add(kv.Key);
				}
			}
		}

		/// <summary>
		/// Writes a line break before the pair, so the table must not already end with one or the
		/// pairs shift; the header count is left unchanged, which ReadTable accepts since it only
		/// rejects too few entries.
		/// </summary>
		public static bool AppendTableFile(string tableFile, string resourceFile, string resourceMd5) {
			try {
				using (var w = new StreamWriter(tableFile, true)) {
					w.Write("\r\n");
					w.Write(resourceFile);
					w.Write("\r\n");
					w.Write(resourceMd5);
				}
				return true;
			} catch (Exception e) {
				LogMan.Warning(e);
				return false;
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for a name not in the table.
		/// </summary>
		public string FileMd5(string resource_file) {
			return fileMd5[resource_file];
		}

		public string Version {
			get { return version; }
		}

		public string[] Files {
			get { return fileMd5.Keys.ToArray(); }
		}

		private bool ReadTable(string[] tableLines) {
			Clear();
			if (tableLines.Length < 4) {
				LogMan.Warning("ReadTable: header broken");
				return false;
			}

			// Of the four header lines only the second (version) and the fourth (count) are used.
			version = tableLines[1];
			count = ReadInt(tableLines[3]);
			if (count < 0) {
				Clear();
				return false;
			}

			for (var i = 4; i + 1 < tableLines.Length; i += 2) {
				string filename = tableLines[i];
				string filemd5 = tableLines[i + 1];
				fileMd5[filename] = filemd5;
			}

			// Duplicate names keep their last MD5 and count once, so they can bring the total
			// below the declared count and fail the read.
			if (fileMd5.Count < count) {
				LogMan.Warning("ReadTable: want {0}, get {1} files", count, fileMd5.Count);
				Clear();
				return false;
			}

			return true;
		}

		/// <summary>
		/// -1 when the line is not a number, which ReadTable takes as a broken header.
		/// </summary>
		private static int ReadInt(string line) {
			int value;
			return int.TryParse(line.Trim(), out value) ? value : -1;
		}

		private void Clear() {
			version = null;
			count = 0;
			fileMd5.Clear();
		}
	}
}
