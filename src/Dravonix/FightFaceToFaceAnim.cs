/*
 * Face-to-face fight animations to play, and when they trigger: before a dungeon, or after winning
 * or losing one.
 */
namespace Dravonix
{
    public enum FightFaceToFaceAnim
    {
        FIGHT_FACETOFACE_ANIM_NONE,
        FIGHT_FACETOFACE_ANIM_ESCAPE,
        FIGHT_FACETOFACE_ANIM_GIFT,
        FIGHT_FACETOFACE_ANIM_BOSS,
    }

    public enum FightFaceToFaceTrigger
    {
        FIGHT_FACETOFACE_TRIGGER_BEFORE_DUNGEON,
        FIGHT_FACETOFACE_TRIGGER_POST_DUNGEONWIN,
        FIGHT_FACETOFACE_TRIGGER_POST_DUNGEONLOSE,
    }
}
