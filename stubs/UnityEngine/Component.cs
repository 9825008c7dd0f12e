// Stand-in for the engine's Component, Behaviour and MonoBehaviour: the parts attached to a
// GameObject, their enabled flag, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineHost.RefreshComponent(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns void here; the engine's StartCoroutine returns a Coroutine, and this stub has no
        /// StopCoroutine to take one.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { EngineHost.StartRoutine(this, routine); }

        public void StartCoroutine(string methodName) { EngineHost.StartRoutine(this, (IEnumerator)EngineHost.Invoke(this, methodName)); }

        public void StopAllCoroutines() { EngineHost.StopRoutines(this); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
    }
}
