/*
 * Identifies game scenes; SCENE_NULL is zero, so a default value means no scene.
 */
namespace Dravonix
{
    public enum SceneId
    {
        SCENE_NULL = 0,
        SCENE_MAIN_MENU,
        SCENE_FIGHT,
        SCENE_FIGHT_RESULT,
        SCENE_CREATE_ROLE,
        SCENE_TUTORIAL,
        SCENE_CARD_ACQUIRE,
        SCENE_CARD_EVOLVE,
        SCENE_START_FILM,
    }
}
