/*
 * Receives fight lifecycle events (begin, restore and system exit) and the state at each step, by
 * step number.
 */
namespace Dravonix
{
    public interface IFightDebugListener {
        void OnFightBegin(int fightId);
        void OnFightRestore(int fightId);
        void OnFightSystemExit();
        void OnStepStateUpdate(int step, DataLocalFight localfight);
    }
}
