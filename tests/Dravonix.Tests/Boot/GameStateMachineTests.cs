/*
 * Walks one GameStateMachine through each GameStateType, passing the parameter object that each
 * state gets here. Switch checks that the previous state is dead and that the new one can be found
 * by its type. An unnamed type value must throw and leave the last state (the start film) current.
 */
using System;
using Dravonix.Unity;
using Xunit;

namespace Dravonix.Tests
{
    [Collection("Boot")]
    public class GameStateMachineTests
    {
        [Fact]
        public void SwitchesToEveryStateItNames()
        {
            BootApp.Create();
            var machine = new GameStateMachine();

            Switch<GameBootUp>(machine, GameStateType.BootUp, null);
            Switch<GameCreateRole>(machine, GameStateType.CreateRole, null);
            Switch<GameMainMenu>(machine, GameStateType.MainMenu, new object[] { new GameMainMenu.CmdFromLogin() });
            Switch<GameFight>(machine, GameStateType.Fight, new object[] { new DataLocalFight() });
            Switch<GameFightResult>(machine, GameStateType.FightResult, new object[] { new GameFightResult.CmdNormalFinish(false) });
            var film = Switch<GameStartFilm>(machine, GameStateType.StartFilm, null);

            // A type it does not name throws before the current state is replaced.
            Assert.Throws<DravonixException>(() => machine.StartNewState((GameStateType)99, null));
            Assert.Same(film, machine.GetState<GameStartFilm>());
        }

        static T Switch<T>(GameStateMachine machine, GameStateType type, object[] parameters) where T : GameState
        {
            // Asking for the base GameState returns whatever state is current. On the first switch
            // it is null, so there is no dead state to check.
            GameState last = machine.GetState<GameState>();
            // The current state is closed before the new one starts, and the IsDead assertion
            // below checks it after both calls.
            machine.CloseCurStateIfNeed();
            machine.StartNewState(type, parameters);
            if (last != null)
                Assert.True(last.IsDead);
            T state = machine.GetState<T>();
            Assert.True(state != null, type + " did not start " + typeof(T).Name);
            return state;
        }
    }
}
