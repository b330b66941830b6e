// Stand-in for the Unity engine's Component and Behaviour: access to the owning GameObject and enabled with OnEnable/OnDisable.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>
        /// Any string is just compared; Unity reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool on = true, awoken, live, started;

        public bool enabled
        {
            get { return on; }
            set { if (on == value) return; on = value; Host.Sync(this); }
        }

        public bool isActiveAndEnabled { get { return on && !destroyed && go.activeInHierarchy && !go.InPrefab; } }
    }
}
