/*
 * Scenes tagged by SceneType, with queries for the scene file and wake state, plus a teardown
 * call.
 */
namespace Dravonix.Unity
{
    using UnityEngine;

    public enum SceneType
    {
        SCENE_TYPE_MINI_UI,
        SCENE_TYPE_MAJOR,
        SCENE_TYPE_ADDITIVE,
    }

    public interface IUIScene
    {
        /*
         * return null means got no scene.
         */
        string GetSceneFile();
        SceneType GetSceneType();
        bool IsSceneAwaken();
        void DestroyScene();
    }
}
