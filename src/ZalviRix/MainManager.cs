/*
 * Keeps one MainManager alive across scene loads; any later copy destroys its own GameObject.
 */
using UnityEngine;

namespace ZalviRix
{
    public class MainManager : MonoBehaviour
    {
        private static MainManager instance;
        public static MainManager Instance { get => instance; set { } }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // Only the first instance is marked to persist, so copies from reloaded scenes
                // never stack up.
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
