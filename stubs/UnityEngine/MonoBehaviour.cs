// Stand-in for Unity's MonoBehaviour and coroutines: the player loop in Host.cs sends the
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) by name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        /// <summary>
        /// As in Unity, stops only the coroutines started by method name; this stand-in starts
        /// none by name, so none stops here.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner_;
        internal readonly IEnumerator routine_;
        internal object wait_;
        internal int frame_;
        internal float waitUntil_;
        internal bool done_;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            owner_ = owner;
            routine_ = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds_;

        public WaitForSeconds(float seconds)
        {
            seconds_ = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
