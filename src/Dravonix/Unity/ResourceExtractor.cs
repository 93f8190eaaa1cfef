/*
 * Copies the resources shipped with the app into the external data folder and reports how many
 * files are done for a progress display. On Android the native side extracts one file per call; on
 * iPhone the bundled folder is compared by its ver.txt and, when newer, copied or LZMA-extracted
 * file by file. Both loops yield about every 200 ms to spread the work over frames.
 * CheckMissingFiles runs afterwards and quits when the version table or a boot file is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Dravonix.Unity {
	public class ResourceExtractor : IUpdater {
		private int externalResSum/*获得解压文件数*/;
		private int externalResCopied/*已经解压了的数量*/;

		public string Info {
			get { return "资源解压中，不消耗任何流量  {0}/{1}"; }
		}

		public int MaxProgress {
			get { return externalResSum; }
		}

		public int CurrentProgress {
			get { return externalResCopied; }
		}

		/// <summary>
		/// Depth-first: a folder's own files come before the files of its subfolders.
		/// </summary>
		private IEnumerable<string> GetFileList(string folder) {
			string[] arrDirs = Directory.GetDirectories(folder);
			string[] arrFiles = Directory.GetFiles(folder);
			for (int i = 0; i < arrFiles.Length; i++) {
				yield return arrFiles[i];
			}
			for (int i = 0; i < arrDirs.Length; i++) {
				foreach (string f in GetFileList(arrDirs[i])) {
					yield return f;
				}
			}
		}

		/// <summary>
		/// Null means nothing to copy: the bundled folder has no ver.txt, or the target's ver.txt
		/// has the same branch and an equal or higher number. E.g. bundled "12 main" against target
		/// "11 main" copies everything, against "12 main" copies nothing, and against "15 dev"
		/// still copies because the branch differs.
		/// </summary>
		private List<string> GetFileListToCopy(string initFolder, string targetFolder) {
			string verFile1 = Path.Combine(initFolder, "ver.txt");
			if (File.Exists(verFile1)) {
				string branch1;
				int intVer1 = ReadResVersion(verFile1, out branch1);
				string verFile2 = Path.Combine(targetFolder, "ver.txt");
				if (File.Exists(verFile2)) {
					string branch2;
					int intVer2 = ReadResVersion(verFile2, out branch2);
					if (branch1 == branch2 && intVer2 >= intVer1)
						return null;
				}
				return new List<string>(GetFileList(initFolder));
			} else {
				return null;
			}
		}

		/// <summary>
		/// Deletes only the target entries that share a name with a top-level file or folder of the
		/// bundled folder; folders go recursively.
		/// </summary>
		private void ClearExternalFolders(string initFolder, string targetFolder) {
			if (!Directory.Exists(initFolder) || !Directory.Exists(targetFolder))
				return;
			string[] arrDirs = Directory.GetDirectories(initFolder);
			string[] arrFiles = Directory.GetFiles(initFolder);
			for (int i = 0; i < arrFiles.Length; i++) {
				string fileName = arrFiles[i].Substring(initFolder.Length);
				if (File.Exists(targetFolder + '/' + fileName))
					File.Delete(targetFolder + '/' + fileName);
			}
			for (int i = 0; i < arrDirs.Length; i++) {
				string folderName = arrDirs[i].Substring(initFolder.Length);
				if (Directory.Exists(targetFolder + '/' + folderName))
					Directory.Delete(targetFolder + '/' + folderName, true);
			}
		}

		/// <summary>
		/// The relative name is the part of the path after the bundled folder prefix. LZMA files
		/// are extracted to the path given by PathOfUnity3dFile; others use File.Copy, which throws
		/// if the target exists, hence the clearing step before the copy loop.
		/// </summary>
		private void CopyOrExtractFile(string file, string initFolder, string targetFolder) {
			string newFileName = file.Substring(initFolder.Length);
			if (string.IsNullOrEmpty(newFileName))
				return;
			string newTargetFile = targetFolder + '/' + newFileName;
			if (ResourceUtils.IsLZMA(newFileName)) {
				newTargetFile = ResourceUtils.PathOfUnity3dFile(newTargetFile);
				FileUtils.CreateParentDirectoryIfNeed(newTargetFile);
				FileUtils.RemoveReadonlyAttribute(file);
				ExtractLZMAFile(file, newTargetFile);
			} else {
				FileUtils.CreateParentDirectoryIfNeed(newTargetFile);
				FileUtils.RemoveReadonlyAttribute(file);
				File.Copy(file, newTargetFile);
			}
		}

		private void ExtractLZMAFile(string file, string targetFile) {
			if (File.Exists(targetFile)) {
				File.Delete(targetFile);
			}
			Bean<SDKMan>.Instance.ExtractLZMAFile(file, targetFile);
		}

		//解压完成时候的回调函数
		private void FinishExtractFile() {
			Bean<SDKMan>.Instance.FinishExtractFile();
		}

		/// <summary>
		/// Reads the first line as a number and an optional branch separated by a space or tab: "37
		/// release" gives 37 and "release". An empty file gives 0 and no branch; a non-numeric
		/// first word gives 0 but keeps the branch.
		/// </summary>
		private int ReadResVersion(string file, out string branch) {
			branch = null;
			string line = string.Empty;
			StreamReader sr = new StreamReader(file);
			line = sr.ReadLine();
			sr.Close();

			if (line == null)
				return 0;

			string[] a = line.Split(new char[] { ' ', '\t' });
			branch = a.Length >= 2 ? a[1] : null;
			string strVer = a.Length >= 1 ? a[0] : "0";
			int ver;
			if (!int.TryParse(strVer, out ver)) {
				return 0;
			}

			return ver;
		}

		//Android分块处理
		public IEnumerator ExtractResourceInAndroid() {
			if (PlatformInfo.Platform == Platform.Android && !PlatformInfo.IsEditor && AndroidCaller.IsImplemented) {
				if (!Bean<SDKMan>.Instance.CheckExternalStorage()) {
					yield return new WaitResult().Wait();
				}

				int ret = AndroidCaller.Call<int>("getResFileCount", AppConfig.path_context.external_folder);
				externalResSum = ret;
				externalResCopied = 0;
				if (ret > 0)
					AnalyzeLogMan.SendLog(AnalyzeLogMan.START_EXTRACT);
				string str;
				DateTime begin = DateTime.Now;
				while (true) {
					// Each call handles one file and returns its name; "OK" or null ends the loop,
					// and only named files count toward progress.
					str = AndroidCaller.Call<string>("unzipResFileOneByOne", AppConfig.path_context.external_folder);
					if (str != null && str != "OK") {
						externalResCopied++;
						LogMan.Log("Copy file:" + str);
					}

					if ((DateTime.Now - begin).TotalMilliseconds > 200d) {
						begin = DateTime.Now;
						yield return null;
					}

					if (str == null || str == "OK")
						break;
				}
				if (ret > 0)
					AnalyzeLogMan.SendLog(AnalyzeLogMan.FINISH_EXTRACT);
				// Resetting the total to 0 after the run makes MaxProgress report no pending work.
				externalResSum = 0;
			}
		}

		//Iphone处理
		public IEnumerator ExtractResourceInIPhone() {
			if (PlatformInfo.Platform == Platform.iPhone && !PlatformInfo.IsEditor && AppConfig.path_context.init_data_folder != null) {
				List<string> toCopyList = GetFileListToCopy(AppConfig.path_context.init_data_folder, AppConfig.path_context.external_folder);
				if (toCopyList != null && toCopyList.Count > 0) {
					AnalyzeLogMan.SendLog(AnalyzeLogMan.START_EXTRACT);
					// Clearing also removes the target's ver.txt, and the bundled ver.txt is
					// skipped in the loop and copied last, so an interrupted run leaves no ver.txt
					// and the next launch copies again. Any path ending in "ver.txt" is skipped.
					ClearExternalFolders(AppConfig.path_context.init_data_folder, AppConfig.path_context.external_folder);
					externalResSum = toCopyList.Count;
					externalResCopied = 0;
					DateTime begin = DateTime.Now;
					foreach (string file in toCopyList) {
						if(file != null && !file.EndsWith("ver.txt")) {
							CopyOrExtractFile(file, AppConfig.path_context.init_data_folder, AppConfig.path_context.external_folder);
							externalResCopied++;
							LogMan.Log("Copy file:" + file);
						}
						if ((DateTime.Now - begin).TotalMilliseconds > 200d) {
							begin = DateTime.Now;
							yield return null;
						}
					}
					CopyOrExtractFile(Path.Combine(AppConfig.path_context.init_data_folder, "ver.txt"), AppConfig.path_context.init_data_folder, AppConfig.path_context.external_folder);
					FinishExtractFile();
					AnalyzeLogMan.SendLog(AnalyzeLogMan.FINISH_EXTRACT);
				}
				externalResSum = 0;
			}
		}

		private bool IsFileExist(string relativeFilePath) {
			string localPath = Path.Combine(AppConfig.path_context.external_folder, relativeFilePath);
			// Applies the same path mapping used when extracting LZMA files, so a table entry is
			// checked where its extracted file lands.
			string fullPath = ResourceUtils.PathOfUnity3dFile(Path.GetFullPath(localPath));
			return File.Exists(fullPath);
		}

		/// <summary>
		/// 解压完之后检查一遍
		/// </summary>
		public void CheckMissingFiles() {
			if (PlatformInfo.IsEditor || (PlatformInfo.Platform != Platform.iPhone && PlatformInfo.Platform != Platform.Android))
				return;

			// 正式包才需要检测
			if (!File.Exists(AppConfig.path.ExternalRevisionFile))
				return;

			var external = new VersionTable();
			var versionFile = Path.GetFullPath(AppConfig.path.GetVersionFile(AppConfig.path_context.external_folder));
			// An absent or unreadable version table is handled like a missing boot file.
			if (!File.Exists(versionFile) || !external.ReadTableFromFile(versionFile)) {
				File.Delete(AppConfig.path.ExternalRevisionFile);
				LogMan.Log("Quit for missing version file");
				Os.UserQuit();
				return;
			}
			foreach (var file in external.Files) {
				if (!IsFileExist(file) && IsBootFile(file)) {
					// boot文件很核心，缺失直接退出，下次重新解岩；其他文件下次http重新下载
					File.Delete(AppConfig.path.ExternalRevisionFile);
					LogMan.Log("Quit for missing file:" + file);
					Os.UserQuit();
					return;
				}
			}
		}

		/// <summary>
		/// Any path containing "boot" counts, e.g. "ui/bootlogo".
		/// </summary>
		private bool IsBootFile(string file) {
			return file != null && file.Contains("boot");
		}
	}
}
