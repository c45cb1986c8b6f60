// Stand-in for UnityEngine's MonoBehaviour, Coroutine, YieldInstruction and WaitForSeconds (no engine on these
// machines): life-cycle flags read by Engine.cs, and coroutines run in the Update phase on game time.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake ran; live: OnEnable ran and OnDisable not since; started: Start ran.
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        // Finds a parameterless IEnumerator method of any access by name.
        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = Engine.Receiver(GetType(), methodName, null, false);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Engine.Log("Error: Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int ranFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
