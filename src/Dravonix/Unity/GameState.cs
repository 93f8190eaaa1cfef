/*
 * Base for game states: EnterState forwards parameters to OnEnterState, and Destroy runs
 * OnExitState before marking the state dead, so IsDead turns true only after the exit hook.
 */
namespace Dravonix.Unity {

    public abstract class GameState {

        protected GameState() {
            this.IsDead = false;
        }

        public bool IsDead { get; private set; }

        public void EnterState(object[] parameters) {
            OnEnterState(parameters);
        }

        public void Destroy() {
            OnExitState();
            this.IsDead = true;
        }

        protected virtual void OnEnterState(object[] parameters) {

        }

        protected virtual void OnExitState() {

        }
    }
}
