// Stand-in for the Unity engine: the frame loop, the one public class a host drives.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// One frame: Awake, then Start of the new behaviours, Update of all, the coroutines, the
        /// audio clock, and a scene load asked for during the frame.
        /// </summary>
        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Input.keysDown = keys;

            Run(b => !b.awoken, b => { b.awoken = true; b.Call("Awake"); });
            Run(b => b.awoken && !b.started, b => { b.started = true; b.Call("Start"); });
            Run(b => b.started, b => b.Call("Update"));

            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.Step())
                    coroutines.Remove(coroutine);
            }

            foreach (var source in Object.FindObjectsOfType<AudioSource>())
                source.Advance(deltaTime);

            Input.keysDown = new KeyCode[0];
            SceneManager.LoadPendingScene();
        }

        /// <summary>Makes an object an asset, as a prefab: never updated, only copied.</summary>
        public static GameObject Asset(GameObject gameObject)
        {
            gameObject.asset = true;

            return gameObject;
        }

        private static void Run(System.Func<MonoBehaviour, bool> filter, System.Action<MonoBehaviour> action)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(filter))
            {
                if (behaviour != null && behaviour.gameObject.IsLive)
                    action(behaviour);
            }
        }
    }
}
