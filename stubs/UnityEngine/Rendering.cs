// Stand-in for Unity's cameras, renderers, materials, particle systems and Space: plain state, a simple screen mapping.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Space matches Unity's values. The camera maps points as if orthographic, with ten world
    /// units per screen height, and ignores its rotation and projection settings.
    /// ParticleSystem.Play does nothing, and Simulate only moves time.
    /// </summary>
    public enum Space { World = 0, Self = 1 }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Host.Roots())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>(false))
                        if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        float Ppu { get { return Screen.height / 10f; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * Ppu, Screen.height / 2f + (p.y - c.y) * Ppu, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / Ppu, c.y + (s.y - Screen.height / 2f) / Ppu, c.z + s.z);
        }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
    }

    public class Renderer : Component
    {
        Material mat;
        public int sortingOrder;
        public Material material { get { return mat ?? (mat = new Material()); } }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5, startSize = 1, gravityModifier, time;
        public void Play() { }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }
}
