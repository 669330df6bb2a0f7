/*
 * Lets scripts load a scene by name through instance, which Awake sets, by handing the name to
 * SceneManager.LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace common
{
    public class AppLoaderModule : MonoBehaviour
    {
        public static AppLoaderModule instance;

        void Awake()
        {
            instance = this;
        }

        public void loadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
