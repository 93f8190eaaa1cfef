/*
 * Holds the role creation GUI as a major scene and asks it for the player's name, team index and
 * invite code.
 */
using System;
using System.Collections;

namespace Dravonix.Unity
{
	public class SceneCreateRole : Bean<SceneCreateRole>, IUIScene
	{
        public GUICreateRole ui = null;

        public string GetSceneFile()
        {
            return ScenePath.GetExternalSceneFileById(SceneId.SCENE_CREATE_ROLE);
        }

        public SceneType GetSceneType()
        {
            return SceneType.SCENE_TYPE_MAJOR;
        }

        public bool IsSceneAwaken()
        {
            return (ui != null);
        }

        public void DestroyScene()
        {
            if (ui != null)
            {
                UnityEngine.Object.Destroy(ui.gameObject);
                ui = null;
            }
        }

        /// <summary>
        /// Registers the GUI, which makes the scene awake, and tells the mini UI that the main
        /// scene can be shown.
        /// </summary>
        public void OnSceneAwake(GUICreateRole guiCreateRole)
		{
            ui = guiCreateRole;
            Bean<SceneMiniUI>.Instance.OnMainSceneReadyToShow();
		}
		
		/// <summary>
		/// Ends at once with no callback run if no GUI is registered. Otherwise it waits for the
		/// GUI's result and passes each field to its callback, skipping any null callback.
		/// </summary>
		public IEnumerator CreateRole(Action<string> nameResult, Action<int> teamIndexResult, Action<string> codeResult)
		{
            if (ui == null)
                yield break;
            var r = ui.CreateRole();
			yield return r.Wait();
            if (nameResult != null)
                nameResult(r.Result.name);
            if (teamIndexResult != null)
                teamIndexResult(r.Result.teamIndex);
            if (codeResult != null)
                codeResult(r.Result.inviteCode);
		}

        public void OnSceneDestroy()
        {
            DestroyScene();
        }
	}
}
