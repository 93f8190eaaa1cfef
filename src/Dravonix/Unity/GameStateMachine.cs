/*
 * Keeps one current GameState and its type. StartNewState creates the state for a type, records
 * both, then enters it. CloseCurStateIfNeed destroys the current state and does nothing when there
 * is none. IsBootable and IsSwitchable are exact opposites, decided by the recorded type alone.
 */
namespace Dravonix.Unity {
    public class GameStateMachine {
        private GameStateType stateType;
        private GameState state;

        public GameStateMachine() {

        }

        public T GetState<T>() where T : GameState {
            return this.state as T;
        }

        public bool IsBootable() {
            return stateType == GameStateType.NotBootUpNoState;
        }

        public bool IsSwitchable() {
            return stateType != GameStateType.NotBootUpNoState;
        }

        public void CloseCurStateIfNeed() {
            if (state == null) {
                return;
            }
            state.Destroy();
            // Only the instance is cleared; stateType keeps the last type, so IsSwitchable stays
            // true after a close.
            state = null;
        }

        public void StartNewState(GameStateType nextType, object[] parameters) {
            LogMan.Log("Start state {0}", nextType);
            GameState nextState = CreateState(nextType);
            Global.Assert(nextState != null, Result.BadCreation);
            // Recorded before EnterState, so if entering throws, type and instance are already
            // replaced; an unknown type throws in CreateState before anything changes.
            this.stateType = nextType;
            this.state = nextState;
            state.EnterState(parameters);
        }

        private GameState CreateState(GameStateType next) {
            switch (next) {
            case GameStateType.BootUp:
                return new GameBootUp();
            case GameStateType.CreateRole:
                return new GameCreateRole();
            case GameStateType.MainMenu:
                return new GameMainMenu();
            case GameStateType.Fight:
                return new GameFight();
            case GameStateType.FightResult:
                return new GameFightResult();
            case GameStateType.StartFilm:
                return new GameStartFilm();
            default:
                throw new DravonixException(Result.UnsupportedType, next);
            }
        }
    }
}
