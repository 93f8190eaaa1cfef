/*
 * Records a fight's state after every step to the recording file and collects client and server
 * validation errors in a header. OnFightBegin starts a new file and OnFightRestore appends to the
 * existing one, and both create a fresh header. CompleteAndCheckLastReplay closes the file, reads
 * the states back into a replay and clears the header, so a second call does nothing. It then
 * stores the replay either as an error replay, which may also be sent, or as the last replay.
 */
namespace Dravonix.Unity {

using System.Collections;
using System.Collections.Generic;
using System.IO;

public class FightDebugReplayRecorder: Singleton<FightDebugReplayRecorder>, IFightDebugListener {

  DataFightDebugReplay.Header header;
  FightStatesFile currentStateFile = new FightStatesFile();

  public void OnFightBegin(int fightId) {
    currentStateFile.OpenNew(AppConfig.path.FightRecordingFile);
    header = new DataFightDebugReplay.Header();
    header.fightId = fightId;
  }

  public void OnFightRestore(int fightId) {
    currentStateFile.OpenAppend(AppConfig.path.FightRecordingFile);
    header = new DataFightDebugReplay.Header();
    header.fightId = fightId;
  }

  public void OnFightSystemExit() {
    currentStateFile.Close();
  }

  public void OnStepStateUpdate(int step, DataLocalFight localfight) {
    // Writes are skipped while no file is open, such as before a fight begins or after
    // OnFightSystemExit.
    if (currentStateFile.IsOpened()) {
      currentStateFile.Write(localfight);      
    }
  }

  public void AddClientError(FightValidator.ResultFlags result, string msg) {
    // Errors reported with no header, including after completion, are dropped.
    if (header != null) {
      header.AddClientError(result, msg);
    }
  }

  public void AddServerError(FightValidator.ResultFlags serverFlags, string validationMessage) {
    // An All_Clear result adds nothing, so a clean server check never marks the replay as erroneous.
    if (header != null && serverFlags != FightValidator.ResultFlags.All_Clear) {
      header.AddServerError(serverFlags, validationMessage);
    }
  }

  public IEnumerator CompleteAndCheckLastReplay(long roleId) { 
    if (header != null) {
      header.roleId = roleId;

      currentStateFile.Close();

      var states = FightStatesFile.Read(AppConfig.path.FightRecordingFile);
      // The header is cleared only after the states are read, so on a failed read it stays set.
      if (states == null) {
        yield break;
      }

      var replay = new DataFightDebugReplay(header, states);
      header = null;

      // validate replay locally
      if (replay.HasError() && AppConfig.boot.notify_validation_error) {
        var e = replay.GetError();
        yield return Bean<GameMan>.Instance.ShowMessageFail(e, new object[] { replay.header.fightId.ToString(), ((int)e).ToString() }).Wait();
      }

      // Error replays get their own file in the replay folder, which is then trimmed; otherwise
      // the replay is written to the single last-replay file.
      if (replay.IsNeedReport()) {
        var file = FightDebugReplayFolder.GetErrroReplayFile(replay.header);
        FightDebugReplayFile.Write(file, replay);

        FightDebugReplayFolder.RemoveOldestFileIfFull();

        if (AppConfig.boot.send_crash_log) {
          yield return GameLogSender.SendFightValidationFail(Path.GetFileName(file), File.ReadAllBytes(file));
        }
      } else {
        FightDebugReplayFile.Write(FightDebugReplayFolder.GetLastReplayFile(), replay);
      }
    }
  }

}

} // namespace Dravonix.Unity
