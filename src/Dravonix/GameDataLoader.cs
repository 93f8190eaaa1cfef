/*
 * Moves GameData between memory and a save folder. A shared factory picks the loader by format,
 * and cards and teams are fixed up after every read. One loader writes the whole object to a
 * single generated-code file; the other writes each ODataAttribute-tagged field to its own XML
 * file via reflection. A separate small XML file holds the current dungeon and fight ids for the
 * local cache, and all files in a folder can be wiped.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Dravonix
{
    public class GameDataLoader
    {
        static readonly GameSaveLoaderFactory factory = new GameSaveLoaderFactory();

        public static void ReadFile(GameData data, string saveFolder, DravonixDataFormat format)
        {
            factory.GetLoader(data, format).Read(data, saveFolder);

            // Runs after the loader fills data, so the card and team checks see the loaded values.
            UpdateAfterRead(data);
        }

        public static void WriteFile(GameData data, string saveFolder, DravonixDataFormat format)
        {
            // Creates the folder so that a first save into a new path does not fail.
            if (!Directory.Exists(saveFolder))
            {
                Directory.CreateDirectory(saveFolder);
            }

            UpdateBeforeWrite(data);

            factory.GetLoader(data, format).Write(data, saveFolder);
        }

        //供localcache读写战斗信息
        public static void WriteFightInfo(string folder, DataLocalFight localfight)
        {
            string file = GetLocalFightInfoFile(folder);
            // With no current dungeon the file is deleted, so a later ReadFightInfo returns null
            // instead of stale ids.
            if (localfight != null && localfight.dungeon != null)
            {
                DataLocalFightInfo fightinfo = new DataLocalFightInfo();
                fightinfo.dungeonid = localfight.dungeon.dungeonId;
                fightinfo.fightid = localfight.dungeon.fightId;
                XMLUtil.Write(file, fightinfo, typeof(DataLocalFightInfo));
            }
            else
            {
                //如果没有战斗信息则删除文件
                FileUtils.RemoveReadonlyAttribute(file);
                // Deleting a read-only file throws in .NET, so the attribute is cleared first. A
                // file that does not exist is not an error for File.Delete.
                File.Delete(file);
            }
        }

        //返回从文件解析的战斗信息
        public static DataLocalFightInfo ReadFightInfo(string folder)
        {
            string file = GetLocalFightInfoFile(folder);
            if(!File.Exists(file))
            {
                return null;
            }

            // Whatever XMLUtil returns that is not a DataLocalFightInfo becomes null through the
            // as cast.
            return XMLUtil.Read(file, typeof(DataLocalFightInfo)) as DataLocalFightInfo;
        }

        public static void DeleteAllFiles(string folder)
        {
            if(!Directory.Exists(folder))
            {
                return;
            }
            // Only top-level files are deleted; subfolders and their contents remain.
            foreach(var file in Directory.GetFiles(folder))
            {
                File.Delete(file);
            }
        }

        //从文件读取后，需要修正一些数据
        static void UpdateAfterRead(GameData data)
        {
            data.net.card.UpdateAfterLoad();
            data.net.team.CheckValid();
        }

        static void UpdateBeforeWrite(GameData data)
        {
        }

        static string GetLocalFightInfoFile(string folder)
        {
            return folder + "/localfightinfo.xml";
        }
    }

    /// <summary>
    /// 使用自动生成的序列化反序列化方法来构造GameData类型的对象
    /// </summary>
    class CodeGenGameDataLoader : IGameSaveLoader
    {
        const string gameSave = "game.save";

        public void Read(object data, string folder)
        {
            Global.Assert(data is GameData);
            string file = Path.Combine(folder, gameSave);
            using (var stream = new CodeGenFileReader(file))
            {
                stream.ReadHead(typeof(GameData));
                // The generated serializer builds a new GameData, whose members are then moved
                // into the existing object with Set.
                GameData gameData = Dravonix.Generated.GameDataSerializer.Read(stream.Stream);
                (data as GameData).Set(gameData);
            }
        }

        public void Write(object data, string folder)
        {
            Global.Assert(data is GameData);
            string file = Path.Combine(folder, gameSave);
            using (var stream = new CodeGenFileWriter(file))
            {
                // This head must match what ReadHead expects on the reading side, so both sides
                // must name the same type.
                stream.WriteHead(typeof(GameData));
                Dravonix.Generated.GameDataSerializer.Write(stream.Stream, data as GameData);
            }
        }
    }

    /// <summary>
    /// 使用xml和反射来实现的数据存读
    /// </summary>
    class XMLGamsSaveLoader : IGameSaveLoader
    {
        public void Read(object data, string folder)
        {
            // Each tagged field maps to one XML file whose path is built from the folder and the
            // field name.
            var fields = TypeUtil.GetTagedFields(data.GetType(), typeof(ODataAttribute));
            foreach (var field in fields)
            {
                string file = AppConfig.path.FormatXMLFile(folder, field.Name);
                var sub = XMLUtil.Read(file, field.FieldType);
                if (sub == null)
                {
                    // Fields read before the failing one have already been replaced, so a failure
                    // can leave data partly loaded.
                    throw new DravonixException(Result.SerializationFail, field.Name);
                }
                field.SetValue(data, sub);
            }
        }

        public void Write(object data, string folder)
        {
            var fields = TypeUtil.GetTagedFields(data.GetType(), typeof(ODataAttribute));
            foreach (var field in fields)
            {
                var sub = field.GetValue(data);
                XMLUtil.Write(AppConfig.path.FormatXMLFile(folder, field.Name), sub, field.FieldType);
            }
        }
    }
}
