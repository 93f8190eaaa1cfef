/*
 * Downloads a URL with retries, and writes, restores and checks files on disk. Download repeats
 * until a response has no error, the attempt limit is reached or the time budget runs out, passing
 * the bytes or null to the callback after each attempt. WriteWithBackup and RecoverBackupIfNeed
 * share a backup path, so a write that fails after the old file was moved aside can be undone.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity {
	/// <summary>
	///  the file may downloaded more than once due to failure retries, avoid calling side effect actions in the callback
	/// </summary>
	public class HttpFileDownloader {
		private const int MAX_TRY = 6;
		private const float FAIL_WAIT_SECOND = 2f;
		private const float MAX_TOTAL_WAIT = 30f;

		public static IEnumerator Download(string url, Action<byte[]> fileBytes, int maxTry = MAX_TRY, float failWaitSecond = FAIL_WAIT_SECOND, float maxTotalWait = MAX_TOTAL_WAIT) {
			var start = DateTime.Now;
			var tried = 0;
			// Elapsed time is checked only before an attempt, so a slow attempt or the final wait
			// can run past maxTotalWait.
			while (tried < maxTry && (DateTime.Now - start).TotalSeconds < maxTotalWait) {
				var www = new WWW(url);
				yield return www;
				if (www.error == null) {
					fileBytes(www.bytes);
					www.Dispose();
					yield break;
				} else {
					LogMan.Warning("HttpFileDownloader error downloading {0}: {1}, {2} bytes downloaded", url, www.error, www.bytesDownloaded);
					// Each failure reports null, so a caller that keeps the last value sees null
					// when no attempt succeeded.
					fileBytes(null);
					www.Dispose();
					yield return Co.WaitForSeconds(failWaitSecond);
					tried++;
				}
			}
		}

		public static bool Write(string file, byte[] fileBytes) {
			try {
				FileUtils.CreateParentDirectoryIfNeed(file);
				FileUtils.RemoveReadonlyAttribute(file);
				System.IO.File.WriteAllBytes(file, fileBytes);
			} catch (Exception e) {
				LogMan.Warning("HttpFileDownloader write fail {0}: {1}", file, e);
				return false;
			}
			return true;
		}

		public static bool WriteWithBackup(string file, string backup, byte[] fileBytes) {
			try {
				FileUtils.CreateParentDirectoryIfNeed(file);
				FileUtils.CreateParentDirectoryIfNeed(backup);
				FileUtils.RemoveReadonlyAttribute(file);
				FileUtils.RemoveReadonlyAttribute(backup);
				// The old file is moved to the backup before writing and the backup is deleted
				// only after the write returns, so a failed write leaves the previous content in
				// the backup.
				if (System.IO.File.Exists(backup))
					System.IO.File.Delete(backup);
				if (System.IO.File.Exists(file))
					System.IO.File.Move(file, backup);
				System.IO.File.WriteAllBytes(file, fileBytes);
				System.IO.File.Delete(backup);
			} catch (Exception e) {
				LogMan.Warning("HttpFileDownloader write fail {0}: {1}", file, e);
				return false;
			}
			return true;
		}

		public static bool RecoverBackupIfNeed(string file, string backup) {
			try {
				FileUtils.CreateParentDirectoryIfNeed(file);
				FileUtils.CreateParentDirectoryIfNeed(backup);
				FileUtils.RemoveReadonlyAttribute(file);
				FileUtils.RemoveReadonlyAttribute(backup);
				if (System.IO.File.Exists(backup)) {
					if (System.IO.File.Exists(file))
						System.IO.File.Delete(file);
					System.IO.File.Move(backup, file);
				}
			} catch (Exception e) {
				LogMan.Warning("RecoverBackupIfNeed write fail {0}", e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares the hex digest case-insensitively; file is used only in the log message.
		/// </summary>
		public static bool CheckMd5(string file, byte[] fileBytes, string md5Want) {
			string md5Get = MD5Utils.Md5ToString(MD5Utils.MD5(fileBytes));
			if (string.Compare(md5Get, md5Want, StringComparison.OrdinalIgnoreCase) != 0) {
				LogMan.Warning("CheckMd5 of {0} failed: md5 not match! want {1}, get {2}", file, md5Want, md5Get);
				return false;
			}
			return true;
		}
	}
}
