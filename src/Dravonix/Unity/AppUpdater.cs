/*
 * Checks the server's client version list against the installed client, and asks the user to
 * download a newer client when the SDK has no update of its own. UpdateFromServer downloads the
 * list, ReadLinesAndFind picks this client's entry and compares versions, and every exit path of
 * the coroutine ends in Stop, which records Result and clears the running flag. A run must not be
 * started while another is active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix.Unity {
	public class AppUpdater : IUpdater {
		private readonly string serverRootUrl;
		private bool isRunning;
		/// <summary>
		/// Stays UpdateNotComplete while a run is in progress, so IsFailed is true until
		/// Stop(Result.Success).
		/// </summary>
		private Result lastResult;
		private byte[] incomeVersionFileContent;

		public AppUpdater(string serverRootUrl) {
			this.serverRootUrl = serverRootUrl;
			isRunning = false;
		}

		public Result Result {
			get { return lastResult; }
		}

		public bool IsFailed {
			get { return lastResult != Result.Success; }
		}

		/// <summary>
		/// True when the remote version is lower than the local one; false when no entry matched,
		/// since compare is then 0.
		/// </summary>
		public bool Redirect { get; private set; }

		public IEnumerator UpdateFromServer() {
			Global.Assert(!isRunning);
			isRunning = true;
			lastResult = Result.UpdateNotComplete;

			// The callback sets the field to null after each failed attempt, so null here means
			// the last attempt failed.
			yield return HttpFileDownloader.Download(ServerVersionUrlWithRand(),
				o => incomeVersionFileContent = o,
				6, 2f, 30f);

			if (incomeVersionFileContent == null) {
				Stop(Result.UpdateFail_ReadNewestClientVersion);
				yield break;
			}

			string newVersion, buildVersion;
			int compare;
			bool serverClosed;
			var url = ReadTableFromByteAndFind(incomeVersionFileContent, out newVersion, out buildVersion, out compare, out serverClosed);
			Redirect = compare < 0;

			// server check
			if (serverClosed) {
				Stop(Result.UpdateFail_ServerClosed);
			} else if (url != null && newVersion != null) {
				// A newer remote version prompts the user only when the SDK reports no update of
				// its own; otherwise the run goes straight to Success.
				if (compare > 0 && !Bean<SDKMan>.Instance.IsClientUpdateAvailable) {
					var confirm = Bean<UiDialogMan>.Instance.ShowDialogYesNo(
							Locale.L("boot.update.client", newVersion + (buildVersion == "0" ? string.Empty : "/" + buildVersion)));
					yield return confirm.Wait();
					if (confirm.Result) {
						AnalyzeLogMan.SendLog(AnalyzeLogMan.START_UPDATE_CLIENT);
						Bean<SDKMan>.Instance.DownloadAndInstall(url);
						Os.UserQuit();
					} else {
						Stop(Result.UpdateFail_UserCanceled);
						yield break;
					}
				}
				Stop(Result.Success);
			} else {
				Stop(Result.UpdateFail_ReadNewestClientVersion);
			}
		}

		private void Stop(Result result) {
			if (result == Result.Success) {
				LogMan.Log("update client success");
			} else {
				LogMan.Warning("update client failed {0}", result);
			}
			lastResult = result;
			isRunning = false;
		}

		private string ServerVersionUrlWithRand() {
			// The random query value gives each request a distinct URL so a cached copy of the
			// version file is not returned.
			return string.Format("{0}?rand={1}", AppConfig.path.GetClientVersionFile(serverRootUrl), Rand.RandomInt(0, int.MaxValue));
		}

		private string ReadTableFromByteAndFind(byte[] content, out string newVersion, out string buildVersion, out int compare, out bool serverClosed) {
			var reader = new System.IO.StreamReader(new System.IO.MemoryStream(content));
			var lines = new List<string>();
			string bufferLine;
			while ((bufferLine = reader.ReadLine()) != null) {
				lines.Add(bufferLine);
			}
			return ReadLinesAndFind(lines.ToArray(), out newVersion, out buildVersion, out compare, out serverClosed);
		}

		/// <summary>
		/// The table is read in groups of three lines: client name, version and download URL; a
		/// trailing group of fewer than three lines is ignored. Returns the first matching entry's
		/// URL, or null with newVersion null when this client is not listed.
		/// </summary>
		private string ReadLinesAndFind(string[] tableLines, out string newVersion, out string buildVersion, out int compare, out bool serverClosed) {
			serverClosed = false;
			compare = 0;
			for (var i = 0; i + 2 < tableLines.Length; i += 3) {
				var sdkName = tableLines[i];
				var sdkVersion = tableLines[i+1];
				var url = tableLines[i + 2];

				if (sdkName.Trim() == Bean<SDKMan>.Instance.ClientName) {
					LogMan.Log("remote client name {0} version {1}", sdkName, sdkVersion);

					// A trailing "c" marks the server as closed; e.g. "1.2.3c" sets serverClosed
					// and leaves "1.2.3".
					if (sdkVersion.EndsWith("c")) {
						serverClosed = true;
						sdkVersion = sdkVersion.Substring(0, sdkVersion.Length - 1);
					}

					string compareWithBuildStr;
					var dotCnt = sdkVersion.Count(c => c == '.');
					if (dotCnt >= 3) {
						var i2 = sdkVersion.LastIndexOf('.');
						newVersion = sdkVersion.Substring(0, i2);
						buildVersion = sdkVersion.Substring(i2 + 1);
						compareWithBuildStr = sdkVersion;
					} else {
						newVersion = sdkVersion;
						buildVersion = "0";
						compareWithBuildStr = sdkVersion + ".0";
					}

					// When the test-server redirect flag and the build's update-server setting
					// point different ways, the build number is compared too, against the local
					// client version plus Version.revision.
					if (Bean<ResourceMan>.Instance.redirectToTestServer && AppConfig.boot.build_update_with_official_server
						|| !Bean<ResourceMan>.Instance.redirectToTestServer && AppConfig.boot.build_update_with_test_server) {
						compare = ClientVersionCompare(compareWithBuildStr, Bean<SDKMan>.Instance.ClientVersion + "." + Version.revision);
					} else {
						compare = ClientVersionCompare(newVersion, Bean<SDKMan>.Instance.ClientVersion);
					}
					return url;
				}
			}

			buildVersion = "0";
			newVersion = null;
			return null;
		}

		/// <summary>
		/// Compares dot-separated integer parts left to right: "1.10" against "1.9" gives 1. If the
		/// shared parts are equal the longer string is newer, so "1.2" against "1.2.0" gives -1. A
		/// non-numeric part makes int.Parse throw.
		/// </summary>
		private int ClientVersionCompare(string remoteVersion, string localVersion) {
			var remote = remoteVersion.Trim().Split(new[] {'.'});
			var local = localVersion.Trim().Split(new[] {'.'});
			for (int i = 0; i < remote.Length && i < local.Length; i++) {
				var remoteValue = int.Parse(remote[i]);
				var localValue = int.Parse(local[i]);
				if (remoteValue != localValue) {
					return remoteValue > localValue ? 1 : -1;
				}
			}
			if (remote.Length > local.Length) {
				return 1;
			}
			return remote.Length < local.Length ? -1 : 0;
		}

		public string Info {
			get { return Locale.L("boot.update.readversion"); }
		}

		public int MaxProgress {
			get { return 0; }
		}

		public int CurrentProgress {
			get { return 0; }
		}
	}
}
