// Stands in for Unity's Camera (orthographic, looking along +z), Collider, BoxCollider, Ray, RaycastHit and
// Physics.Raycast: what a tap needs to find the card under it.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>
        /// Returns the first enabled camera found among the scene roots and their children,
        /// whatever its tag, whereas Unity returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Transform root in Transform.roots)
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.enabled) return c;
                return null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Ray { origin = new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z) };
        }
    }

    public struct Ray
    {
        public Vector3 origin; // the direction is always the camera's +z
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static class Physics
    {
        // Along +z only (the camera's view); rotation of the boxes is ignored.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (Transform root in Transform.roots)
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Vector3 s = box.transform.lossyScale, c = box.transform.position + Vector3.Scale(box.center, s);
                    Vector3 h = Vector3.Scale(box.size, s) / 2;
                    float hx = Mathf.Abs(h.x), hy = Mathf.Abs(h.y), hz = Mathf.Abs(h.z);
                    if (Mathf.Abs(ray.origin.x - c.x) > hx || Mathf.Abs(ray.origin.y - c.y) > hy || c.z + hz < ray.origin.z) continue;
                    // An origin inside the box is clamped to distance 0 and counts as a hit,
                    // whereas Unity's Raycast does not detect colliders that the ray starts
                    // inside.
                    float distance = Math.Max(0, c.z - hz - ray.origin.z);
                    if (hitInfo.collider == null || distance < hitInfo.distance)
                        hitInfo = new RaycastHit { collider = box, distance = distance };
                }
            return hitInfo.collider != null;
        }
    }
}
