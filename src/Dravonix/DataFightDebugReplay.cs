/*
 * Pairs a fight's error header with the saved local fight states, so a replay can be judged and
 * inspected. Header.AddError accumulates Error flags but keeps only the first message.
 * AddServerError and AddClientError map validator result flags onto server-side or client-side
 * flags. HasError, IsNeedReport and GetError interpret those flags, and ScanStates walks the saved
 * states to build a per-step ReplayInfo summary of the header's fight.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{
    [Serializable]
    public class DataFightDebugReplay
    {
        [Serializable]
        public class Header
        {
            public int fightId;
            public long roleId;
            public Error error;
            public string firstErrorMsg;

            public void AddError(Error level, string msg)
            {
                // Levels are ORed in, so repeated calls accumulate bits. Only the first message is
                // stored and logged; later calls just add their level.
                error |= level;
                if (firstErrorMsg == null)
                {
                    LogMan.Warning("replay #{0} has error: {1} {2}", fightId, level, msg);
                    firstErrorMsg = msg;
                }
            }

            public bool HasError()
            {
                return error != Error.None;
            }

            /// <summary>
            /// Each validator flag is tested on its own, so one call can set several Error bits
            /// while only the first message survives. The GM-command and version bits are shared
            /// with AddClientError, so they do not record which side raised them.
            /// </summary>
            public void AddServerError(FightValidator.ResultFlags serverFlags, string validationMessage)
            {
                if ((serverFlags & FightValidator.ResultFlags.Error_Exception) != 0)
                {
                    AddError(Error.ServerCrash, validationMessage);
                }
                if ((serverFlags & FightValidator.ResultFlags.Error_Desync) != 0)
                {
                    AddError(Error.ServerDesync, validationMessage);
                }
                if ((serverFlags & FightValidator.ResultFlags.Error_DebugCommand) != 0)
                {
                    AddError(Error.UseOfGMCommand, validationMessage);
                }
                if ((serverFlags & FightValidator.ResultFlags.Warning_VersionMissMatch) != 0)
                {
                    AddError(Error.VersionMissMatch, validationMessage);
                }
            }

            public void AddClientError(FightValidator.ResultFlags clientFlags, string validationMessage)
            {
                if ((clientFlags & FightValidator.ResultFlags.Error_Exception) != 0)
                {
                    AddError(Error.ClientCrash, validationMessage);
                }
                if ((clientFlags & FightValidator.ResultFlags.Error_Desync) != 0)
                {
                    AddError(Error.ClientDesync, validationMessage);
                }
                if ((clientFlags & FightValidator.ResultFlags.Error_DebugCommand) != 0)
                {
                    AddError(Error.UseOfGMCommand, validationMessage);
                }
                if ((clientFlags & FightValidator.ResultFlags.Warning_VersionMissMatch) != 0)
                {
                    AddError(Error.VersionMissMatch, validationMessage);
                }
            }
        }

        /// <summary>
        /// Each value is a single bit so they combine with |. Bit 3 has no name.
        /// </summary>
        [Flags]
        public enum Error
        {
            None = 0,
            ReplayBroken = 1 << 0,
            UseOfGMCommand = 1 << 1,
            VersionMissMatch = 1 << 2,
            ClientCrash = 1 << 4,
            ClientDesync = 1 << 5,
            ServerCrash = 1 << 6,
            ServerDesync = 1 << 7
        }

        public class ReplayInfo
        {
            public int dungeonId;
            public int fightId;
            public int steps;
            public int totalSteps;
            public int errorSteps;
            public List<StateInfo> states = new List<StateInfo>();
        }

        public class StateInfo
        {
            public bool isValid;
            public int step;
            public int turn;
            public int battle;
            public DataDungeonState.State status;
            public DataFightLogItem action;
        }

        public Header header;
        /// <summary>
        /// One saved local fight per recorded step. Null entries are allowed and ScanStates counts
        /// them as errors.
        /// </summary>
        public List<DataLocalFight> states;

        public DataFightDebugReplay()
        {
        }

        public DataFightDebugReplay(Header header, List<DataLocalFight> states)
        {
            this.header = header;
            this.states = states;
        }

        public bool HasError()
        {
            // Only crash and desync bits count here. ReplayBroken, UseOfGMCommand or
            // VersionMissMatch alone leave this false, whereas Header.HasError is true for any
            // bit.
            return (header.error & (Error.ClientCrash | Error.ClientDesync | Error.ServerCrash | Error.ServerDesync)) != 0;
        }

        public bool IsNeedReport()
        {
            Global.Assert(header != null);
            var hasError = HasError();
            var useOfGMCommand = (header.error & Error.UseOfGMCommand) != 0;
            // A crash or desync is reported only if no GM command was used; for example,
            // ClientDesync|UseOfGMCommand returns false.
            return hasError && !useOfGMCommand;
        }

        /// <summary>
        /// Flags are checked in a fixed priority, so with several bits set the earliest in this
        /// order wins. For example, VersionMissMatch|ServerDesync yields
        /// ValidationFail_VersionMissMatch, and a null header gives ValidationFail_Internal.
        /// </summary>
        public Result GetError()
        {
            if (header == null)
            {
                return Result.ValidationFail_Internal;
            }
            if ((header.error & Error.ReplayBroken) != 0)
            {
                return Result.ValidationFail_ReplayBroken;
            }
            if ((header.error & Error.UseOfGMCommand) != 0)
            {
                return Result.ValidationFail_UseOfGMCommand;
            }
            if ((header.error & Error.VersionMissMatch) != 0)
            {
                return Result.ValidationFail_VersionMissMatch;
            }
            if ((header.error & Error.ClientCrash) != 0)
            {
                return Result.ValidationFail_ClientCrash;
            }
            if ((header.error & Error.ClientDesync) != 0)
            {
                return Result.ValidationFail_ClientDesync;
            }
            if ((header.error & Error.ServerCrash) != 0)
            {
                return Result.ValidationFail_ServerCrash;
            }
            if ((header.error & Error.ServerDesync) != 0)
            {
                return Result.ValidationFail_ServerDesync;
            }
            return Result.Success;
        }

        /// <summary>
        /// Adds one StateInfo per saved state in the same order, so info.states indexes match
        /// states. Rejected entries stay in the list with isValid false.
        /// </summary>
        public ReplayInfo ScanStates()
        {
            var info = new ReplayInfo {dungeonId = 0, fightId = header.fightId, steps=0, totalSteps=0};
            foreach (var daughterStates in states)
            {
                var stateInfo = new StateInfo();
                info.states.Add(stateInfo);

                if (daughterStates != null && daughterStates.dungeon != null)
                {
                    // Taken from any entry with a dungeon, even one rejected just below, so the
                    // last such entry sets dungeonId.
                    info.dungeonId = daughterStates.dungeon.dungeonId;
                }

                // invalid detect
                if (daughterStates == null || daughterStates.log == null || daughterStates.dungeon == null || daughterStates.dungeon.fightId != info.fightId)
                {
                    // Entries that are null, lack a log or dungeon, or belong to another fight
                    // count only as errors, not as steps.
                    info.errorSteps++;
                    continue;
                }
                // An entry of this fight counts as a step before its state is checked, so a
                // missing state raises both steps and errorSteps.
                info.steps++;
                if (daughterStates.state == null)
                {
                    info.errorSteps++;
                    continue;
                }

                // fill state info
                stateInfo.step = daughterStates.log.actions.Count - 1;
                stateInfo.status = daughterStates.state.state;
                stateInfo.turn = daughterStates.state.round;
                stateInfo.battle = daughterStates.state.battleIndex;
                // step is the index of the last logged action, Count - 1, which is -1 for an empty
                // log. totalSteps keeps the largest index seen, starting from 0.
                info.totalSteps = Math.Max(stateInfo.step, info.totalSteps);
                
                // Guards Last(), which throws on an empty sequence.
                if (daughterStates.log.actions.Count > 0)
                {
                    stateInfo.action = daughterStates.log.actions.Last();
                }
                
                stateInfo.isValid = true;
            }
            return info;
        }
    }
}
