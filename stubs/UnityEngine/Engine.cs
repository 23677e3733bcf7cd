// Stand-in for the Unity engine's player loop: the host program calls Frame, which runs the
// behaviours' Awake, Start and Update as the engine does and then advances DOTween by the frame's time.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Awake once, then Start once, on each behaviour of an active object, in the order the
        /// objects were made (a frame's Awakes before its Starts); then Update; then the tweens.
        /// </summary>
        public static void Frame(float seconds)
        {
            for (int i = 0; i < GameObject.all.Count; i++)
            {
                foreach (MonoBehaviour b in Behaviours(GameObject.all[i]).Where(b => !b.awoken))
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            for (int i = 0; i < GameObject.all.Count; i++)
            {
                foreach (MonoBehaviour b in Behaviours(GameObject.all[i]).Where(b => b.awoken && !b.started))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (MonoBehaviour b in Behaviours(go).Where(b => b.started))
                {
                    Call(b, "Update");
                }
            }
            DG.Tweening.DOTween.Advance(seconds);
        }

        /// <summary>Ends the scene: every object is gone and every tween killed.</summary>
        public static void Unload()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                Object.Destroy(go);
            }
            DG.Tweening.DOTween.KillAll();
        }

        static MonoBehaviour[] Behaviours(GameObject go) => go.activeInHierarchy && !go.destroyed
            ? go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToArray()
            : new MonoBehaviour[0];

        static void Call(MonoBehaviour b, string message)
        {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(b, null);
        }
    }
}
