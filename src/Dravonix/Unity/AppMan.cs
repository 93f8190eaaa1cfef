/*
 * Fills AppConfig's path context from the AppPathInit folders, OS name and SDK platform name, then
 * sets the config validation, resource validation and pause-on-scene-load switches.
 */
using UnityEngine;
using Dravonix;

namespace Dravonix.Unity
{
    public class AppMan : Bean<AppMan>
    {
        public void InitAppConfigContext()
        {
            AppConfig.path_context = ConfPathContext.CreateAndSetOsSettingByOs(
                AppPathInit.ExternalFolder,
                AppPathInit.InitDataFolder,
                "zhcn",
                AppPathInit.Os,
                Bean<SDKMan>.Instance.PlatformName,
                "save" //SaveName
            );
			
            // Each switch is on only when PlatformInfo reports the editor and the matching
            // editor_debug setting is also on.
            AppConfig.validation.validate_config = PlatformInfo.IsEditor && AppConfig.editor_debug.validation;
            AppConfig.validation.validate_resource = PlatformInfo.IsEditor && AppConfig.editor_debug.validation;
            AppConfig.debug.pauseOnSceneLoad = PlatformInfo.IsEditor && AppConfig.editor_debug.pauseOnSceneLoad;
		}
    }
}
