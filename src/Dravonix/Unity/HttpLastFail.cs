/*
 * Keeps per-file download failure counts that survive restarts: the constructor loads them from
 * saveFile, callers add to or clear the counts in memory, and Write saves them, or deletes the
 * file when none remain. The file holds alternating lines of file name and count.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dravonix.Unity {
	/// <summary>
	/// 记录特定file下载失败次数
	/// </summary>
	public class HttpLastFail {
		private readonly string saveFile;
		private readonly Dictionary<string, int> count = new Dictionary<string, int>();

		/// <summary>
		/// 载入上一次失败信息
		/// </summary>
		public HttpLastFail(string saveFile) {
			this.saveFile = saveFile;
			LoadFile(saveFile);
		}
		public int GetFailedCount(string file) {
			return count.ContainsKey(file) ? count[file] : 0;
		}
		public void Clear() {
			count.Clear();
		}
		public void AddFailCount(string file) {
			Global.Assert(file != null);
			if (!count.ContainsKey(file)) {
				count[file] = 0;
			}
			// Unknown files start at 0, so the first failure gives 1.
			count[file]++;
		}
		public void Write() {
			FileUtils.RemoveReadonlyAttribute(saveFile);
			if (count.Count > 0) {
				SaveAsFile(saveFile);
			} else {
				RemoveFile(saveFile);
			}
		}

		private void LoadFile(string path) {
			Clear();
			if (!File.Exists(path))
				return;
			try {
				string[] lines = File.ReadAllLines(path);
				// A pair whose count line is not an integer is skipped, and an unpaired last line
				// is ignored; a read error leaves the counts empty.
				for (int i = 0; i + 1 < lines.Length; i += 2) {
					int cnt;
					if (int.TryParse(lines[i + 1], out cnt))
						count[lines[i]] = cnt;
				}
			} catch (Exception e) {
				LogMan.Warning(String.Format("HttpDownloadFail.LoadFile fail: {0}, {1}", path, e));
			}
		}

		private void SaveAsFile(string path) {
			try {
				using (var w = new StreamWriter(path)) {
					foreach (var kv in count) {
						w.WriteLine(kv.Key);
						w.WriteLine(kv.Value.ToString());
					}
				}
			} catch (Exception e) {
				LogMan.Warning(String.Format("HttpDownloadFail.SaveAsFile fail: {0}, {1}", path, e));
			}
		}

		private void RemoveFile(string path) {
			try {
				if (File.Exists(path))
					File.Delete(path);
			} catch (Exception e) {
				LogMan.Warning(String.Format("HttpDownloadFail.RemoveFile fail: {0}, {1}", path, e));
			}
		}
	}
}
