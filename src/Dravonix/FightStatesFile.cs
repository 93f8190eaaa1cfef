/*
 * Records a fight as a series of DataLocalFight snapshots in one binary file and reads them back
 * as a list. An instance holds the open stream and BinaryWriter from OpenNew or OpenAppend until
 * Close. Each Write adds one record: the DataLocalFight type hash followed by the serialized
 * snapshot. The static Read walks the file record by record up to the stream end, so a file
 * written across several append sessions reads back as one list. Any failure, including a hash
 * mismatch on a single record, yields null and a warning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dravonix.Generated;

namespace Dravonix
{
    public class FightStatesFile
    {
        #region Manipulation

        public void OpenNew(string file)
        {
            // Only one file may be open per instance, so Close must run before another open.
            Global.Assert(recordStream == null && record == null && file != null);
            try
            {
                FileUtils.CreateParentDirectoryIfNeed(file);
                FileUtils.RemoveReadonlyAttribute(file);
                recordStream = new FileStream(file, FileMode.Create);
                record = new BinaryWriter(recordStream);
            }
            catch (Exception e)
            {
                // On failure the fields are reset, so IsOpened reports false and a later open
                // still passes the assertion.
                Close();
                LogMan.Error("FightDebugRecoder.Begin failed: " + e.Message);
            }
        }

        public void OpenAppend(string file)
        {
            Global.Assert(recordStream == null && record == null && file != null);
            try
            {
                FileUtils.CreateParentDirectoryIfNeed(file);
                // Append keeps the records already in the file, so a restored fight continues the
                // same list instead of starting a new one. The read-only attribute is not cleared
                // on this path.
                recordStream = new FileStream(file, FileMode.Append);
                record = new BinaryWriter(recordStream);
            }
            catch (Exception e)
            {
                Close();
                LogMan.Error("FightDebugRecoder.Restore failed: " + e.Message);
            }
        }

        public void Close()
        {
            if (recordStream != null)
            {
                recordStream.Close();
            }
            if (record != null)
            {
                record.Close();
            }
            recordStream = null;
            record = null;
        }

        public void Write(DataLocalFight localfight)
        {
            // The instance must have been opened successfully; a failed open leaves record null
            // and trips this assertion.
            Global.Assert(record != null && localfight != null);

            WriteDataLocalFight(record, localfight);
        }

        public bool IsOpened()
        {
            return record != null;
        }

        #endregion Manipulation

        #region Query

        public static List<DataLocalFight> Read(string file)
        {
            try
            {
                if (file != null && File.Exists(file))
                {
                    return ReadStates(file);
                }
            }
            catch (Exception e)
            {
                LogMan.Warning("FightDebugRecoder.Read {0} failed: {1}", file, e.Message);
            }
            return null;
        }

        private static List<DataLocalFight> ReadStates(string file)
        {
            using (FileStream readFileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
            using (BinaryReader reader = new BinaryReader(readFileStream))
            {
                List<DataLocalFight> states = new List<DataLocalFight>();
                // Reading stops only when the position reaches the length. A file cut off
                // mid-record makes the reader throw, and Read then returns null rather than a
                // partial list.
                while (readFileStream.Position < readFileStream.Length)
                {
                    states.Add(ReadDataLocalFight(reader));
                }
                return states;
            }
        }

        private static void WriteDataLocalFight(BinaryWriter writer, DataLocalFight localfight)
        {
            writer.Write(GeneratorVersion.typeMd5[typeof(DataLocalFight)]);
            DataLocalFightSerializer.Write(writer, localfight);
        }

        private static DataLocalFight ReadDataLocalFight(BinaryReader reader)
        {
            string md5 = reader.ReadString();
            string curMd5 = GeneratorVersion.typeMd5[typeof(DataLocalFight)];
            if (md5 != curMd5)
            {
                throw new Exception(string.Format("FightDebugRecoder: DataLocalFight version not match, want {0}, get {1}", curMd5, md5));
            }
            var data = DataLocalFightSerializer.Read(reader);
            return data;
        }
        #endregion Query

        private FileStream recordStream;
        private BinaryWriter record;
    }
}
