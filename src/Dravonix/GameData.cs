/*
 * Holds the whole saved game: settings, network-side data, local data, local fight data and local
 * changes. It is a Bean<GameData>, reached elsewhere through Bean<GameData>.Instance. Read and
 * Write lock the instance and delegate to GameDataLoader for the chosen format, and a successful
 * Read or a freshly built save raises OnLoaded. SetNewSave resets every part, while ClearRole
 * keeps the settings and drops the rest.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;

namespace Dravonix
{
    [Serializable]
    public class GameData : Bean<GameData>
    {
        public GameData()
        {
            LogMan.Verbose("Create GameData instance in thread#" + Thread.CurrentThread.ManagedThreadId);
        }

        //是否选择角色
        public bool hasRole = false;

        public DataSettings settings = new DataSettings();

        public DataNet net = new DataNet();

        public DataLocalChange localchange = new DataLocalChange();

        public DataLocal local = new DataLocal();
        public DataLocalFight localfight = new DataLocalFight();

        [LeakCheck]
        public Action OnLoaded;

        public bool HasRole
        {
            get { return hasRole; }
        }

        /// <summary>
        /// Takes over each member of a freshly deserialized object, so the existing instance, and
        /// anything holding it, sees the loaded data.
        /// </summary>
        public void Set(GameData data)
        {
            hasRole = data.hasRole;
            settings = data.settings;
            net = data.net;
            local = data.local;
            localfight = data.localfight;
            localchange = data.localchange;
        }

        public void SetNewSave()
        {
            hasRole = false;
            settings = new DataSettings();
            net = new DataNet();
            local = new DataLocal();
            localfight = new DataLocalFight();
            localchange = new DataLocalChange();
        }

        public void ClearRole()
        {
            hasRole = false;
            net = new DataNet();
            local = new DataLocal();
            localfight = new DataLocalFight();
            localchange = new DataLocalChange();
        }

        public void BuildAndLoadNewSave(string folder, DravonixDataFormat format)
        {
            // Write takes the same lock again, which works because C# locks are re-entrant on the
            // same thread.
            lock(this)
            {
                SetNewSave();
                // Old files are removed before writing, so no file from an earlier save is left in
                // the folder to be read later.
                GameDataLoader.DeleteAllFiles(folder);
                Write(folder, format);
                NotifyOnLoad();
            }
        }

        public void Read(string folder, DravonixDataFormat format)
        {
            // A missing folder leaves the current data untouched and raises no OnLoaded.
            if (!Directory.Exists(folder))
            {
                LogMan.Log("Game save folder not exist: {0}", folder);
                return;
            }
            OProfiler __prof = new OProfiler("read data");
            try
            {
                lock (this)
                {
                    GameDataLoader.ReadFile(this, folder, format);
                    LogMan.Log("Game save loaded: {0}", folder);
                }
                // Listeners run after the lock is released, and only when reading did not throw.
                NotifyOnLoad();
            }
            finally
            {
                __prof.Dispose();
            }
        }

        public void Write(string folder, DravonixDataFormat format)
        {
            OProfiler __prof = new OProfiler("write data");
            try
            {
                lock (this)
                {
                    GameDataLoader.WriteFile(this, folder, format);
                }
            }
            finally
            {
                __prof.Dispose();
            }
        }

        public void WriteFightInfo(string folder)
        {
            OProfiler __prof = new OProfiler("write fightinfo");
            try
            {
                // Unlike Read and Write, this takes no lock and touches only localfight.
                GameDataLoader.WriteFightInfo(folder, localfight);
            }
            finally
            {
                __prof.Dispose();
            }
        }

        public DataLocalFightInfo ReadFightInfo(string folder)
        {
            OProfiler __prof = new OProfiler("read fightinfo");
            try
            {
                return GameDataLoader.ReadFightInfo(folder);
            }
            finally
            {
                __prof.Dispose();
            }
        }

        private void NotifyOnLoad()
        {
            if (OnLoaded != null) { OnLoaded(); }
        }
    }
}
