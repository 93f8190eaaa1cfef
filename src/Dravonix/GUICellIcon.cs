/*
 * Shows one of several child animation objects on a cell icon: Start gathers the stand, drag and
 * original objects into one list and hides them all, and PlayOriginal then walks that list to show
 * only the original.
 */
using System.Collections.Generic;
using Component = UnityEngine.Component;
using GameObject = UnityEngine.GameObject;

namespace Dravonix
{
    public class GUICellIcon : UnityEngine.MonoBehaviour
    {
        public GameObject[] stands;
        public GameObject[] drags;
        public GameObject original;
        /// <summary>
        /// Filled only in Start, so PlayOriginal called before Start touches nothing.
        /// </summary>
        private readonly List<GameObject> allAnis = new List<GameObject>();

        private void Start()
        {
            allAnis.AddRange(stands);
            allAnis.AddRange(drags);
            allAnis.Add(original);

            foreach (var ani in allAnis)
            {
                if (ani != null)
                {
                    ani.SetActive(false);
                }
            }
        }

        public void PlayOriginal()
        {
            foreach (var ani in allAnis)
            {
                // Null entries are skipped; original is shown and every other entry hidden.
                if (ani == original && ani != null)
                {
                    ani.SetActive(true);
                }
                else if (ani != null)
                {
                    ani.SetActive(false);
                }
            }
        }

        public void PlayStand()
        {
            if (stands.Length == 0)
            {
                return;
            }
        }
    }
}
