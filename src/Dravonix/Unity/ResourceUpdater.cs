/*
 * Brings a local resource folder up to the server's version table. The constructor restores the
 * local version file from backup if needed and reads it. UpdateFromServer then downloads and diffs
 * the server table, writes each changed file and records it, deletes removed files and finally
 * replaces the local version file. Every exit of the update goes through Stop, which records the
 * result and clears the running flag. A per-file failure count is saved between runs and sent as a
 * try number in each file URL.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace Dravonix.Unity {

public class ResourceUpdater : IUpdater
{
    public ResourceUpdater(string localRootFolder,
                           string serverRootUrl)
    {
        this.localRootFolder = localRootFolder;
        this.serverRootUrl = serverRootUrl;

        this.isRunning = false;

        // If recovery or reading fails, curVersion stays null and lastResult records the failure;
        // UpdateFromServer asserts a loaded table, so it must not be started then.
        if (!HttpFileDownloader.RecoverBackupIfNeed(LocalVersionFile, LocalVersionBackupFile)) {
            lastResult = Result.UpdateFail_ReadLocalVersion;
            return;
        }

        var loaded = new VersionTable();
        if (loaded.ReadTableFromFile(LocalVersionFile)) {
            curVersion = loaded;
            LogMan.Log("cur resource version = {0}", curVersion.Version);
        }
        else {
            lastResult = Result.UpdateFail_ReadLocalVersion;
        }
    }

    /// <summary>
    /// False when no local table was loaded; otherwise the table checks its files with IsFileExist.
    /// </summary>
    public bool IsAllFileExist() { return curVersion != null && curVersion.IsAllFileExist(IsFileExist); }
    public Result Result { get { return lastResult; } }
    public bool IsFailed { get { return lastResult != Result.Success; } }
    /// <summary>
    /// Needs UpdateFromServer to have reached the diff; both lists are null until then.
    /// </summary>
    public bool HasFileChange { get { return fileToRemove.Count > 0 || fileToUpdate.Count > 0; } }

    public string Info
    {
        get {
            // incomeVersion is created only after the server table has downloaded, so this first
            // message covers that phase.
            if (incomeVersion == null) {
                return Locale.L("boot.update.readversion");
            }
            if (fileToUpdate != null && fileToUpdate.Count > 0) {
                return Locale.L("boot.update.updatefile");
            }
            return Locale.L("boot.update.updating");
        }
    }

    public int MaxProgress
    {
        get {
            // Both progress values are 0 when nothing is to be updated; otherwise progress runs
            // from 0 up to the number of files to update.
            if (fileToUpdate != null && fileToUpdate.Count > 0) {
                return fileToUpdate.Count;
            }
            else {
                return 0;
            }
        }
    }

    public int CurrentProgress
    {
        get {
            if (fileToUpdate != null && fileToUpdate.Count > 0) {
                return updatedFileCount;
            }
            else {
                return 0;
            }
        }
    }

    public IEnumerator UpdateFromServer()
    {
        Global.Assert(!isRunning);
        Global.Assert(curVersion != null);
        isRunning = true;

        // The result stays UpdateNotComplete while the coroutine runs, so a run that never reaches
        // Stop is not read as success.
        lastResult = Result.UpdateNotComplete;

        incomeVersionFileContent = null;
        // The random query value gives each version request a different URL.
        yield return HttpFileDownloader.Download(ServerVersionUrlWithRand(), (o)=>{ incomeVersionFileContent = o; }, 6, 2f, 30f);
        if (incomeVersionFileContent == null) {
            Stop(Result.UpdateFail_LoadServerVersion);
            yield break;
        }

        incomeVersion = new VersionTable();
        if (!incomeVersion.ReadTableFromByte(incomeVersionFileContent)) {
            Stop(Result.UpdateFail_LoadServerVersion);
            yield break;
        }

        VersionTable.Difference(curVersion, incomeVersion, this.IsFileExist, out fileToRemove, out fileToUpdate);
        LogMan.Log("server resource version = {0}, {1} files to remove, {2} files to update", incomeVersion.Version, fileToRemove.Count, fileToUpdate.Count);
        if (curVersion.Version != incomeVersion.Version) {
            AnalyzeLogMan.SendLog(AnalyzeLogMan.START_UPDATE_RES);
        }

        var lastFail = new HttpLastFail(LocalLastFailFile);
        // Each file is path-checked, downloaded, MD5-verified, written and then appended to the
        // local version file, so files finished before a failure stay recorded.
        foreach (string relativePath in fileToUpdate) {
            // A path that resolves outside the local root stops the whole update before that file
            // is downloaded.
            if (!IsInsideRoot(relativePath)) {
                Stop(Result.UpdateFail_WriteLocalFile);
                yield break;
            }

            // The try number starts at 1 and grows with each recorded failure; after two failed
            // runs the URL carries try=3.
            int tryCount = lastFail.GetFailedCount(relativePath) + 1;
            string md5 = incomeVersion.FileMd5(relativePath);
            var url = ToServerURLWithMD5Retry(relativePath, md5, tryCount);

            LogMan.Log("update file {0}", url);
            byte[] fileBytes = null;
            yield return HttpFileDownloader.Download(url, (o) => { fileBytes = o; }, 6, 2f, 30f);

            if (fileBytes == null) {
                Stop(Result.UpdateFail_LoadServerFile);
                // The failure count is saved right away so the next run's URL reflects it.
                lastFail.AddFailCount(relativePath);
                lastFail.Write();
                yield break;
            }

            if (!HttpFileDownloader.CheckMd5(url, fileBytes, md5)) {
                Stop(Result.UpdateFail_BadServerFileMd5);
                lastFail.AddFailCount(relativePath);
                lastFail.Write();
                yield break;
            }

            // LZMA files are extracted straight into the local path; any exception while writing
            // counts as a local write failure.
            if (ResourceUtils.IsLZMA(relativePath)) {
                try {
                    string local = ToLocalPath(relativePath);
                    FileUtils.CreateParentDirectoryIfNeed(local);
                    FileUtils.RemoveReadonlyAttribute(local);
                    using (Stream inStream = new MemoryStream(fileBytes)) {
                        using (FileStream outStream = File.Create(local)) {
                            Lzma.LZMA.Extract(inStream, outStream);
                        }
                    }
                }
                catch (System.Exception) {
                    Stop(Result.UpdateFail_WriteLocalFile);
                    yield break;
                }

            }
            else {
                if (!HttpFileDownloader.Write(ToLocalPath(relativePath), fileBytes)) {
                    Stop(Result.UpdateFail_WriteLocalFile);
                    yield break;
                }
            }

            if (!VersionTable.AppendTableFile(LocalVersionFile, relativePath, md5)) {
                Stop(Result.UpdateFail_WriteLocalFile);
                yield break;
            }
            updatedFileCount++;
        }

        // Failure counts are cleared only after every file has succeeded.
        lastFail.Clear();
        lastFail.Write();

        foreach (string relativePath in fileToRemove) {
            LogMan.Log("delete file {0}", relativePath);
            // Paths outside the root or already missing are skipped without a message.
            if (IsInsideRoot(relativePath) && IsFileExist(relativePath)) {
                // do not throw exception; it reject user enter game
                try {
                    string local = ToLocalPath(relativePath);
                    FileUtils.RemoveReadonlyAttribute(local);
                    File.Delete(local);
                }
                catch (System.Exception e) {
                    LogMan.Warning("delete file {0} failed: {1}", relativePath, e.Message);
                }
            }
        }

        // The version file is replaced last, with a backup, and only when the version number
        // differs, so the new version is recorded only after all files are in place.
        if (curVersion.Version != incomeVersion.Version) {
            yield return Co.WaitForSeconds(0.1f);
            if (!HttpFileDownloader.WriteWithBackup(LocalVersionFile, LocalVersionBackupFile, incomeVersionFileContent)) {
                Stop(Result.UpdateFail_WriteLocalFile);
                yield break;
            }
            AnalyzeLogMan.SendLog(AnalyzeLogMan.FINISH_UPDATE_RES);
        }

        Stop(Result.Success);
    }

    /// <summary>
    /// Logs the outcome, stores it as lastResult and clears isRunning so another update can start.
    /// </summary>
    private void Stop(Result result)
    {
        if (result == Result.Success) {
            LogMan.Log("resource update success");
        }
        else {
            LogMan.Warning("resource update failed {0}", result);
        }

        lastResult = result;
        isRunning = false;
    }

    private string LocalVersionFile { get { return Path.GetFullPath(AppConfig.path.GetVersionFile(localRootFolder)); } }
    private string LocalVersionBackupFile { get { return Path.GetFullPath(AppConfig.path.GetVersionBackupFile(localRootFolder)); } }

    private bool IsFileExist(string relativeFilePath)
    {
        return File.Exists(ToLocalPath(relativeFilePath));
    }

    /// <summary>
    /// A separator is appended to the root so that a sibling such as root data does not match
    /// data2; with root /a/data/, the path x/../../y resolves to /a/y and returns false. Any
    /// exception also returns false.
    /// </summary>
    private bool IsInsideRoot(string relativeFilePath)
    {
        try {
            string root = Path.GetFullPath(string.IsNullOrEmpty(localRootFolder) ? "." : localRootFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString())) {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(Path.Combine(localRootFolder, relativeFilePath));
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (System.Exception) {
            return false;
        }
    }

    private string ToLocalPath(string relativeFilePath)
    {
        return ResourceUtils.PathOfUnity3dFile(Path.GetFullPath(Path.Combine(localRootFolder, relativeFilePath)));
    }

    private string ServerVersionUrlWithRand()
    {
        return string.Format("{0}?rand={1}", AppConfig.path.GetVersionFile(serverRootUrl), Rand.RandomInt(0, int.MaxValue));
    }

    /// <summary>
    /// Builds serverRootUrl/relativePath?md5=hash;try=n, with the expected hash and the try count
    /// in the query.
    /// </summary>
    private string ToServerURLWithMD5Retry(string relativeFilePath, string md5, int tryCount)
    {
        return string.Format("{0}/{1}?md5={2};try={3}", serverRootUrl, relativeFilePath, md5, tryCount);
    }

    private string LocalLastFailFile { get { return Path.GetFullPath(AppConfig.path.GetLastUpdateFailFile(localRootFolder)); } }

    private readonly string localRootFolder;
    private readonly string serverRootUrl;

    private bool isRunning;
    private Result lastResult;

    private readonly VersionTable curVersion;
    private VersionTable incomeVersion;

    private byte[] incomeVersionFileContent;

    private List<string> fileToRemove;
    private List<string> fileToUpdate;

    private int updatedFileCount;
}

} // namespace Dravonix.Unity
