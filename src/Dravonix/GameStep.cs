/*
 * Game progress stages in order: none, before role creation, then normal play.
 */
namespace Dravonix
{
    public enum GameStep
    {
        None,
        BeforeCreateRole,
        NormalGame,
    }
}
