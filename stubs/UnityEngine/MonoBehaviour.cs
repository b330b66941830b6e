// Stand-in for the Unity engine's MonoBehaviour: coroutines and print; the life-cycle messages are sent by Host.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || destroyed || !go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Host.routines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines() { Host.StopRoutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }
}
