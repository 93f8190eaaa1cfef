/*
 * Holds the client's static configuration: AppConfig exposes shared instances of path templates,
 * debug, validation, server choice, update and boot settings. ConfPath stores path templates whose
 * named placeholders mirror the fields of ConfPathContext, and every resolving getter passes the
 * template, AppConfig.path_context and any positional arguments to StringUtil.Format, so
 * AppConfig.path_context must be assigned before any of them is used.
 * ConfPathContext.CreateAndSetOsSettingByOs builds that context and copies the per-OS music
 * extension out of ConfPath.os. The update and server settings read AppConfig.path_context.os or
 * Config.serverconst to pick a URL or server.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Dravonix;

namespace Dravonix
{
    [Serializable]
    [XmlType("path")]
    public class ConfPath
    {
        public const string osStandaloneWindows = "StandaloneWindows";
        public const string osAndroid = "Android";
        public const string osIPhone = "iPhone";

        /// <summary>
        /// Per-OS overrides keyed by the os value of the path context; CreateAndSetOsSettingByOs
        /// copies music_extension from the matching entry, so Windows builds get ogg and Android
        /// and iPhone get mp3.
        /// </summary>
        public Dictionary<string, ConfOs> os = new Dictionary<string, ConfOs>(Singleton<stringEqualityComparer>.Instance) {
             { osStandaloneWindows, new ConfOs{ music_extension = "ogg" } },
             { osAndroid, new ConfOs{ music_extension = "mp3" } },
             { osIPhone, new ConfOs{ music_extension = "mp3" } }
        };

        /// <summary>
        /// Formatted by FormatXMLFile with plain string.Format rather than Parse, so it needs no
        /// path context.
        /// </summary>
        public string xmlFile = "{0}/{1}.xml";  // folder/name;
        public string dependFileExt = ".depends";

        public string boot_config_folder = "{external_folder}/bootconfig";  // 初始配置 (导表生成的bin文件)
        public string export_boot_config_folder = "{external_folder}/bootconfigexport";  // 初始配置 (生成的bin文件)
        public string boot_locale_folder = "{external_folder}/bootlocale/{locale}";  // 国际化配置 (导表生成的bin文件)

        /// <summary>
        /// Resolved by GetSaveFolder: {0} is the server id and {1} the account, under the folder
        /// named by the context's save value.
        /// </summary>
        public string save_folder = "{external_folder}/{save}/{0}_{1}";  // folder/id_account;
        public string[] global_asset_files = new string[] { 
            "{external_folder}/{os}/prefab/global_font.unity3d",
            "{external_folder}/{os}/prefab/global_material.unity3d" 
        };

        public string external_log_folder = "{external_folder}/log/";
        public string external_log_file = "{external_folder}/log/log_{0}.txt";  // folder/log_xx.txt;
        public string external_crash_log_folder = "{external_folder}/log/crash";

        public string[] external_xml_config_folders = new string[] { 
            "{external_folder}/config", 
            "{external_folder}/config/activities"
        };
        public string export_xml_external_config_folder = "{external_folder}/configexport";

        public string external_locale_folder = "{external_folder}/locale";

        public string external_config_folder = "{external_folder}/bin";
        public string external_config_file_version = "{external_folder}/bin/config.version";

        public string external_scene_file = "{external_folder}/{os}/scene/{0}.unity3d"; // folder/name

        /// <summary>
        /// {music_extension} appears twice, naming both the folder and the file extension; with mp3
        /// from the os table, a track lands in a music_mp3 folder as an .mp3 file.
        /// </summary>
        public string external_music_file = "{external_folder}/music_{music_extension}/{0}.{music_extension}"; // folder/name

        public string external_revision_file = "{external_folder}/ver.txt";

        public string prefab_folder = "{external_folder}/{os}/prefab";
        public string prefab_file = "{external_folder}/{os}/prefab/{0}.unity3d";     // folder/name;
        public string resource_path = "{external_folder}/{os}/{0}";     // folder/name;

        /// <summary>
        /// These four take a root folder as {0} instead of starting from external_folder; the
        /// version file and its backup differ only by the .bak suffix.
        /// </summary>
        public string version_file = "{0}/version_{os}.txt";   // root path;
        public string version_file_bak = "{0}/version_{os}.txt.bak";   // root path;
        public string client_version_file = "{0}/version_client.txt";   // root path;
        public string last_update_fail_file = "{0}/last_update_fail.txt";   // root path;

        public string replay_folder = "{external_folder}/replays";
        public string replay_file = "{external_folder}/replays/{0}.xml";
        public string replay_file_recent = "{external_folder}/replays/lastreplay.xml";

        public string debug_replay_extension = ".dbgreplay";
        public string debug_replay_recent = "{external_folder}/debugreplay/last_replay.dbgreplay";
        public string debug_replay_folder = "{external_folder}/debugreplay";
        public string debug_replay_error_cache_folder = "{external_folder}/debugreplay/error_cache";
        /// <summary>
        /// Slots filled by GetErrorDebugReplayFileName: {0} the timestamp, {1} the reason and {2}
        /// the log id, which follows the literal id.
        /// </summary>
        public string debug_replay_error_file = "{external_folder}/debugreplay/error_cache/{0}_{1}_id{2}.dbgreplay";
        
        public string fight_record_intermediate = "{external_folder}/debugreplay/recording.bin";

        public string[] test_save_folders = new string[] { "{boot_folder}/save1", "{boot_folder}/save2", "{boot_folder}/save3" };
        public string scene_boot_ui = "ui_minimum";
        /// <summary>
        /// {0} becomes the index, so index 3 gives a log_3.txt file in the log folder.
        /// </summary>
        public string GetExternalLogFile(int index) { return Parse(external_log_file, index); }
        public string ExternalLogFolder { get { return Parse(external_log_folder); } }

        public string ExternalLocaleFolder { get { return Parse(external_locale_folder); } }
        public string BootLocaleFolder { get { return Parse(boot_locale_folder); } }

        public string ExternalCrashLogFolder { get { return Parse(external_crash_log_folder); } }
        /// <summary>
        /// Array templates go through the array overload of Parse, which resolves each entry into a
        /// new array and leaves the templates untouched.
        /// </summary>
        public string[] ExternalXMLConfigFolders { get { return Parse(external_xml_config_folders); } }
        public string ExportExternalXMLConfigFolder { get { return Parse( export_xml_external_config_folder ); } }
        public string BootConfigFolder { get { return Parse(boot_config_folder); } }
        public string ExportBootConfigFolder { get { return Parse(export_boot_config_folder); } }
        public string ExternalBinaryConfigFolder { get { return Parse(external_config_folder); } }
        public string ExternalBinaryConfigVersionFile { get { return Parse(external_config_file_version); } }

        public string ExternalRevisionFile { get { return Parse(external_revision_file); } }

        public string GetSaveFolder(int serverid, string account) { return Parse(save_folder, serverid, account); }
        public string GetExternalSceneFile(string name) { return Parse(external_scene_file, name); }
        public string GetExternalMusicFile(string name) { return Parse(external_music_file, name); }

        public string PrefabFolder { get { return Parse(prefab_folder); } }

        public string GetPrefabFile(string name) { return Parse(prefab_file, name); }

        public string GetResourcePath(string path) { return Parse(resource_path, path); }

        public string[] GetGlobalAssetFiles() { return Parse(global_asset_files); }

        public string GetVersionFile(string root) { return Parse(version_file, root); }
        public string GetVersionBackupFile(string root) { return Parse(version_file_bak, root); }
        public string GetClientVersionFile(string root) { return Parse(client_version_file, root); }
        public string GetLastUpdateFailFile(string root) { return Parse(last_update_fail_file, root); }

        public string FormatXMLFile(string folder, string name) { return string.Format(xmlFile, folder, name); }


        /// <summary>
        /// Swaps the extension of file for .depends through FileUtils, without using the path
        /// context.
        /// </summary>
        public string GetDependListFile(string file) { return FileUtils.ReplaceExtension(file, dependFileExt); }

        // replay
        public string ReplayFolder { get { return Parse(replay_folder); } }
        public string LastReplayFile { get { return Parse(replay_file_recent); } }
        public string GetReplayFile(string name) { return Parse(replay_file, name); }
        public string FightRecordingFile { get { return Parse(fight_record_intermediate); } }
        //debug_replay
        public string DebugReplayFolder { get { return Parse(debug_replay_folder); } }
        public string DebugReplayErrorCacheFolder { get { return Parse(debug_replay_error_cache_folder); } }
        public string LastDebugReplayFile { get { return Parse(debug_replay_recent); } }
        /// <summary>
        /// The timestamp uses dots and an underscore instead of slashes and colons, and an hour
        /// without a leading zero.
        /// </summary>
        public string GetErrorDebugReplayFileName(DateTime curTimeDate, string getReason, int logId) { return Parse(debug_replay_error_file, curTimeDate.ToString("yyyy.MM.dd_H.mm.ss"), getReason, logId); }


        /// <summary>
        /// Asserts that a path context exists, then hands the template, the context and positional
        /// args to StringUtil.Format; nothing is cached, so each call reflects the current context.
        /// </summary>
        private string Parse(string path, params object[] args)
        {
            Global.Assert(AppConfig.path_context != null);
            return StringUtil.Format(path, AppConfig.path_context, args);
        }

        private string[] Parse(string[] paths, params object[] args)
        {
            Global.Assert(AppConfig.path_context != null);
            var result = new string[paths.Length];
            for (var i = 0; i < paths.Length; i++)
                result[i] = StringUtil.Format(paths[i], AppConfig.path_context, args);
            return result;
        }
    }

    [Serializable]
    public class ConfEditorDebug
    {
        /// <summary>
        /// App copies its inspector instance into AppConfig.editor_debug during Awake, replacing
        /// the default one.
        /// </summary>
        public LogLevel unityConsoleLog;
        public bool validation;
        public bool pauseOnSceneLoad;
    }

    public class ConfDebug
    {
        public bool showConsole;
        public bool pauseOnSceneLoad;
        public bool alwaysDailyReboot;
    }

    public class ConfValidation
    {
        public bool validate_config;
        public bool validate_resource;
    }

    public class ConfBoot
    {
        public DravonixDataFormat configFormat;
        /// <summary>
        /// Save data defaults to the codegen format, while configFormat keeps the enum's zero
        /// value.
        /// </summary>
        public DravonixDataFormat saveFormat = DravonixDataFormat.DATA_FORMAT_CODEGEN;
        public bool serverlist;
        public bool notify_validation_error = true;
        public bool auto_update_res;
        public bool build_update_with_official_server;
        public bool build_update_with_test_server;
        public bool instant_log;
        public bool send_crash_log;
        public LogLevel log_level = LogLevel.Profile;
    }

    [Serializable]
    public class ConfBootUi
    {
        public int tip_count;
        public string server_list_ui;
        public string global_sfx_track = "AudioTrackSFX";
    }

    public class ConfOs
    {
        public string music_extension;
    }

    public class ConfServerChoice
    {
        public int choice;
        /// <summary>
        /// Returns null when the server list is null or empty; otherwise an out-of-range choice
        /// falls back to the first entry, so with three servers a choice of 5 or -1 returns
        /// server_list[0] and a choice of 2 returns the third.
        /// </summary>
        public ConfServer GetSelectedServer()
        {
            if (Config.serverconst.server_list == null || Config.serverconst.server_list.Length == 0)
                return null;
            var selection = choice >= 0 && choice < Config.serverconst.server_list.Length ? choice : 0;
            return Config.serverconst.server_list[selection];
        }
    }

    public class ConfPathContext
    {
        public string external_folder;
        public string init_data_folder;
        public string locale;

        public string os;
        public string save;
        public string platform;
        public string music_extension;

        /// <summary>
        /// Copies the arguments into a new context and fills music_extension from
        /// AppConfig.path.os; it returns the context without assigning AppConfig.path_context, so
        /// the caller must do that before ConfPath getters are used.
        /// </summary>
        public static ConfPathContext CreateAndSetOsSettingByOs(string external_folder, string init_data_folder, string locale, string os, string platform, string save)
        {
            var path_context = new ConfPathContext();
            path_context.external_folder = external_folder;
            path_context.init_data_folder = init_data_folder;
            path_context.locale = locale;
            path_context.os = os;
            path_context.save = save;
            path_context.platform = platform;

            // override os settings
            ConfOs osSetting;
            // For an os with no entry, osSetting stays null and music_extension is left unset.
            AppConfig.path.os.TryGetValue(os, out osSetting);
            if (osSetting != null)
                path_context.music_extension = osSetting.music_extension;

            return path_context;
        }
    }

    public class ConfResFile
    {
        public string path;
        public string md5;
        public int bytes;
    }

    public class ConfUpdate
    {
        /// <summary>
        /// Maps an os name, or an os name plus _Test, to a resource server URL.
        /// </summary>
        public SerializableDictionary<string, string> url;

        public string ResourceServerUrl
        {
            get
            {
                // Both getters read AppConfig.path_context, so it must already be set.
                var os = AppConfig.path_context.os;
                // An os with no entry yields an empty string.
                return url.ContainsKey(os) ? url[os] : string.Empty;
            }
        }

        public string TestResourceServerUrl
        {
            get
            {
                var os = AppConfig.path_context.os;
                // For os iPhone the test key is iPhone_Test; when it is absent the getter falls
                // back to the plain iPhone entry.
                var os_test = os + "_Test";
                return url.ContainsKey(os_test) ? url[os_test] : url[os];
            }
        }
    }
    public class AppConfig
    {
        /// <summary>
        /// Starts null; ConfPath's resolving getters and ConfUpdate's URL getters need it assigned
        /// first.
        /// </summary>
        public static ConfPathContext path_context = null;

        public static ConfPath path = new ConfPath();

        public static ConfDebug debug = new ConfDebug();
        public static ConfEditorDebug editor_debug = new ConfEditorDebug();
        public static ConfValidation validation = new ConfValidation();
        public static ConfServerChoice server = new ConfServerChoice();

        /// <summary>
        /// Only update, boot and bootui carry the OData attribute.
        /// </summary>
        [OData]
        public static ConfUpdate update = new ConfUpdate();
        [OData]
        public static ConfBoot boot = new ConfBoot();
        [OData]
        public static ConfBootUi bootui = new ConfBootUi();
    }
}
