/*
 * Replays a recorded fight through the shared FightServer to check that the log reproduces the
 * same state. A replay starts the server from the logged dungeon and team and compares the initial
 * checksum. It then applies each logged action and compares the checksum recorded after it.
 * FightReplayAdvancer does this for a prefix of the log and returns the resulting fight or null.
 * FightValidator runs the whole log, also compares the final result fields, and records warnings,
 * a first error reason and combined flags. Both refuse to start while IsInFight is true and call
 * Exit in a finally block once started.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    public static class ClientFightValidator
    {
        /// <summary>
        /// Runs the full simulation and returns the validator so the caller can read ErrorReason,
        /// Warnings, ValidationResult and desyncStateXml; Simulate's bool result is dropped.
        /// </summary>
        public static FightValidator Validate(DataFightReplay replay)
        {
            var validator = new FightValidator(replay);
            validator.Simulate();
            return validator;
        }
    }

    public class FightReplayAdvancer
    {
        /// <returns>if success returns DataLocalFight</returns>
        public static DataLocalFight Simulate(DataFightReplay fight, int step)
        {
            // This check sits outside the try, so an already running fight is left alone and Exit
            // is not called for it.
            if (Bean<FightServer>.Instance.IsInFight())
            {
                return null;
            }
            try
            {
                Bean<FightServer>.Instance.InitDebugListener(Singleton<FightDebugEmptyListener>.Instance);
                Bean<FightServer>.Instance.Start(fight.dungeon, fight.team, false, DataLocalFight.Type.LocaleSimulation);
                // checksums[0] is the state right after Start and checksums[i + 1] the state after
                // action i, so the log holds one more checksum than actions.
                if (!CheckCheckSum(-1, fight.log.checksums[0], Bean<FightServer>.Instance.GetCheckSum()))
                {
                    return null;
                }
                // Stops at step or at the end of the log, whichever comes first; step 0 checks
                // only the starting state.
                for (var i = 0; i < step && i < fight.log.actions.Count; ++i)
                {
                    var act = fight.log.actions[i];
                    var sum = fight.log.checksums[i + 1];
                    if (!act.CanSimulate(Bean<FightServer>.Instance))
                    {
                        return null;
                    }
                    act.Simulate(Bean<FightServer>.Instance);
                    if (!CheckCheckSum(i, sum, Bean<FightServer>.Instance.GetCheckSum()))
                    {
                        return null;
                    }
                }
                // The localfight reference is read before the finally block calls Exit.
                return Bean<GameData>.Instance.localfight;
            }
            finally
            {
                Bean<FightServer>.Instance.Exit();
            }
        }

        private static bool CheckCheckSum(int index, DataFightStateCheckSum want, DataFightStateCheckSum current)
        {
            if (!DataFightStateCheckSum.IsSame(want, current))
            {
                return false;
            }
            return true;
        }
    }

    public class FightValidator
    {
        /// <summary>
        /// Bit flags combined with OR as problems are found; All_Clear means none were recorded.
        /// </summary>
        [Flags]
        public enum ResultFlags
        {
            All_Clear = 0,
            Error_Exception = 1 << 0,
            Error_Desync = 1 << 1,
            Error_DebugCommand = 1 << 2,
            Warning_VersionMissMatch = 1 << 3,
        }

        /// <summary>
        /// CheckState lets a Lose state still accept revive actions, while Win accepts none.
        /// </summary>
        enum State {
            NotFinish, Lose, Win
        }

        private readonly DataFightReplay fight = null;
        private State state = State.NotFinish;
        /// <summary>
        /// Holds the XML of localfight after a checksum mismatch, for inspecting the state that
        /// diverged.
        /// </summary>
        public string desyncStateXml;

        public FightValidator(DataFightReplay fight)
        {
            this.fight = fight;
            Warnings = new List<string>();
        }

        public List<string> Warnings { get; private set; }

        public string ErrorReason { get; private set; }

        public ResultFlags ValidationResult { get; private set; }

        public bool HasError()
        {
            return ErrorReason != null;
        }

        public bool Validate()
        {
            return Simulate();
        }

        /// <summary>
        /// Returns true only when no error reason was recorded. Warnings such as debug commands or
        /// version differences are logged and flagged but never make it return false.
        /// </summary>
        public bool Simulate()
        {
            if (Bean<FightServer>.Instance.IsInFight())
            {
                SetError(ResultFlags.Error_Exception, "only one FightServer can be runned at the same time");
                return false;
            }
            try
            {
                LogMan.Log("FightValidation {0} begin, step total = {1}.", fight.dungeon.fightId, fight.log.LogCount);
                LogMan.Log("init:{0}", fight.log.initEnv);
                LogMan.Log("last:{0}", fight.log.lastEnv);
                LogMan.Log("test:{0}", DataFightLog.EnvInfo.CurrentEnv());

                // Only the error reason, desync XML and state are reset; Warnings and
                // ValidationResult keep growing if Simulate runs again on the same instance.
                ErrorReason = null;
                desyncStateXml = null;
                state = State.NotFinish;

                if (!CheckVersion())
                    return false;

                //We use empty listener here
                Bean<FightServer>.Instance.InitDebugListener(Singleton<FightDebugEmptyListener>.Instance);
                Bean<FightServer>.Instance.Start(fight.dungeon, fight.team, false, DataLocalFight.Type.LocaleSimulation);
                if (!CheckCheckSum(-1, fight.log.checksums[0], Bean<FightServer>.Instance.GetCheckSum()))
                {
                    LogLocalFight();
                    return false;
                }
                // Failures inside the loop break out instead of returning, so CheckResult still
                // runs while ErrorReason keeps the first message.
                for (var i = 0; i < fight.log.actions.Count; ++i)
                {
                    var act = fight.log.actions[i];
                    var sum = fight.log.checksums[i + 1];

                    if (!CheckState(act))
                        break;

                    // Debug commands go through AddWarning, so they set Error_DebugCommand without
                    // failing the validation.
                    if (act.IsDebug())
                    {
                        AddWarning(ResultFlags.Error_DebugCommand, "action is debug command: " + act);
                    }
                    if (!act.CanSimulate(Bean<FightServer>.Instance))
                    {
                        SetError(ResultFlags.Error_Desync, "Unable to perform action: " + act);
                        break;
                    }
                    act.Simulate(Bean<FightServer>.Instance);
                    if (ErrorReason != null)
                    {
                        break;
                    }
                    if (!CheckCheckSum(i, sum, Bean<FightServer>.Instance.GetCheckSum()))
                    {
                        LogLocalFight();
                        break;
                    }
                }

                // If the loop already failed, a result mismatch here only adds its flag, because
                // SetError keeps the earlier reason.
                if (!CheckResult())
                    return false;
                return ErrorReason == null;
            }
            catch (Exception exc)
            {
                // Any exception from the replay becomes an Error_Exception holding the exception's
                // type name and message.
                SetError(ResultFlags.Error_Exception, $"{exc.GetType().Name} {exc.Message}");
                return false;
            }
            finally
            {
                // Runs on success, failure and exception alike, freeing the server for the next
                // replay.
                Bean<FightServer>.Instance.Exit();
                LogMan.Log("FightValidation {0} end, {1}, {2} warning(s)", fight.dungeon.fightId, ErrorReason != null ? "failed" : "success", Warnings.Count);
            }
        }

        /// <summary>
        /// Syncs a fresh DataFightResult from localfight and compares it with the logged result
        /// field by field in a fixed order. It stops at the first mismatch: finished, win, money,
        /// status, score, revives, cook removed, then total damage.
        /// </summary>
        bool CheckResult()
        {
            var want = fight.log.result;
            var current = new DataFightResult();
            current.SyncResult(Bean<GameData>.Instance.localfight);
            if (current.finished != want.finished)
            {
                SetError(ResultFlags.Error_Desync, "finished not match, log: " + want.finished + ", actual: " + current.finished);
                return false;
            }
            if (current.win != want.win)
            {
                SetError(ResultFlags.Error_Desync, "win not match, log: " + want.win + ", actual: " + current.win);
                return false;
            }
            if (current.money != want.money)
            {
                SetError(ResultFlags.Error_Desync, "money not match, log: " + want.money + ", actual: " + current.money);
                return false;
            }
            if (current.status != want.status)
            {
                SetError(ResultFlags.Error_Desync, "status not match, log: " + want.status + ", actual: " + current.status);
                return false;
            }
            if (current.score != want.score)
            {
                SetError(ResultFlags.Error_Desync, "score not match, log: " + want.score + ", actual: " + current.score);
                return false;
            }
            if (current.reviveCount != want.reviveCount)
            {
                SetError(ResultFlags.Error_Desync, "revives count not match, log: " + want.reviveCount + ", actual: " + current.reviveCount);
                return false;
            }
            if (current.cookRemoved != want.cookRemoved)
            {
                SetError(ResultFlags.Error_Desync, "cook removed don't match, log: " + want.cookRemoved + ", actual: " + current.cookRemoved);
                return false;
            }
            if (current.totalDamage != want.totalDamage)
            {
                SetError(ResultFlags.Error_Desync, "total damage don't match, log: " + want.totalDamage + ", actual: " + current.totalDamage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always returns true, since version differences only add warnings. When the log's first
        /// and last environments differ, that is the only warning; otherwise the validator's config
        /// hash is compared with the log's last environment.
        /// </summary>
        bool CheckVersion()
        {
            var current = DataFightLog.EnvInfo.CurrentEnv();
            if (!fight.log.initEnv.Equals(fight.log.lastEnv))
            {
                AddWarning(ResultFlags.Warning_VersionMissMatch, String.Format("log includes different reversions"));
            }
            else if (current.configXmlMd5 != fight.log.lastEnv.configXmlMd5)
            {
                AddWarning(ResultFlags.Warning_VersionMissMatch, String.Format("log xml differs from validator xml"));
            }
            return true;
        }

        /// <summary>
        /// After a win any action is a desync; after a loss only DataFightLogActionRevive may
        /// continue.
        /// </summary>
        bool CheckState(DataFightLogItem act)
        {
            if (state == State.Win)
            {
                SetError(ResultFlags.Error_Desync, "Dungeon already won, unable to perform action: " + act);
                return false;
            }
            else if (state == State.Lose && !(act is DataFightLogActionRevive))
            {
                SetError(ResultFlags.Error_Desync, "Dungeon already lost, unable to perform action: " + act);
                return false;
            }
            return true;
        }

        bool CheckCheckSum(int index, DataFightStateCheckSum want, DataFightStateCheckSum current)
        {
            if (!DataFightStateCheckSum.IsSame(want, current))
            {
                SetError(ResultFlags.Error_Desync, "step " + index + " checksum failed: want[" + want + "] get [" + current + "]");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every call logs and ORs in its flag, but only the first message, with the three
        /// environment descriptions appended, becomes ErrorReason.
        /// </summary>
        void SetError(ResultFlags error, string content)
        {
            LogMan.Error(content);
            if (ErrorReason == null)
            {
                ErrorReason = content + "\n" + FormatVersions();
            }
            AddResultFlag(error);
        }

        string FormatVersions()
        {
            return String.Format("init:{0}\nlast:{1}\ntest:{2}",
                fight.log.initEnv,
                fight.log.lastEnv,
                DataFightLog.EnvInfo.CurrentEnv()
            );
        }

        void AddWarning(ResultFlags warning, string content)
        {
            LogMan.Warning(content);
            Warnings.Add(content);
            AddResultFlag(warning);
        }

        void AddResultFlag(ResultFlags mark)
        {
            ValidationResult |= mark;
        }


        void LogLocalFight()
        {
            LogMan.Log("localfight: ");
            desyncStateXml = XMLUtil.EncodeToString(Bean<GameData>.Instance.localfight, typeof(DataLocalFight));
            LogMan.Log(desyncStateXml);
        }
    }
}
