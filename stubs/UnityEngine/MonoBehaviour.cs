// Stand-in for Unity's MonoBehaviour: the game's scripts, with coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _onEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.Invoke(this, methodName, value, out _) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }

        public void StopAllCoroutines() { Coroutine.Stop(this, null); }

        public static void print(object message) { Debug.Log(message); }
    }
}
