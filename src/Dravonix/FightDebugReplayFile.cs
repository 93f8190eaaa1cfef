/*
 * Stores one DataFightDebugReplay as a binary file. The writer puts the generated type hash for
 * DataFightDebugReplay ahead of the serialized body, and the reader checks that hash before it
 * deserializes. The public Read and Write open and dispose the file around the private
 * stream-level pair. Any exception, including a hash mismatch, becomes a logged warning, so on
 * failure Read returns null and Write simply returns.
 */
using System;
using System.IO;
using Dravonix.Generated;

namespace Dravonix
{
    public class FightDebugReplayFile
    {
        public static DataFightDebugReplay Read(string file)
        {
            try
            {
                // A null path or a missing file skips the try body and reaches the null return
                // without logging a warning.
                if (file != null && File.Exists(file))
                {
                    using (FileStream readFileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                    using (BinaryReader reader = new BinaryReader(readFileStream))
                    {
                        return Read(reader);
                    }
                }
            }
            catch (Exception e)
            {
                LogMan.Warning("DataDebugReplay.Read {0} failed: {1}", file, e.Message);
            }
            return null;
        }

        public static void Write(string file, DataFightDebugReplay data)
        {
            try
            {
                FileUtils.CreateParentDirectoryIfNeed(file);
                // The read-only attribute is cleared before FileMode.Create so that an existing
                // read-only file can be truncated and overwritten.
                FileUtils.RemoveReadonlyAttribute(file);
                using (FileStream writeFileStream = new FileStream(file, FileMode.Create))
                using (BinaryWriter writer = new BinaryWriter(writeFileStream))
                {
                    Write(writer, data);
                }
            }
            catch (Exception e)
            {
                LogMan.Warning("DataDebugReplay.Write {0} failed: {1}", file, e.Message);
            }
        }

        private static void Write(BinaryWriter writer, DataFightDebugReplay data)
        {
            // BinaryWriter.Write(string) writes a length-prefixed string, which is exactly what
            // ReadString in the private Read consumes first.
            writer.Write(GeneratorVersion.typeMd5[typeof(DataFightDebugReplay)]);
            DataFightDebugReplaySerializer.Write(writer, data);
        }

        private static DataFightDebugReplay Read(BinaryReader reader)
        {
            string md5 = reader.ReadString();
            string curMd5 = GeneratorVersion.typeMd5[typeof(DataFightDebugReplay)];
            // If the hash differs, the thrown exception is caught by the public Read, which logs
            // it and returns null instead of a partly read replay.
            if (md5 != curMd5)
            {
                throw new Exception(string.Format("FightDebugRecoder: DataDebugReplay version not match, want {0}, get {1}", curMd5, md5));
            }
            var data = DataFightDebugReplaySerializer.Read(reader);
            return data;
        }
    }
}
