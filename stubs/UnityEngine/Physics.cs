// Stand-in for the Unity engine, written for this project from the scripts' calls; not Unity's code.
// This file: the camera, rays and box colliders.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject o in Engine.objects)
                {
                    Camera c = o.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A perspective ray from the camera through a pixel, origin at the bottom left.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    /// <summary>Host-facing: an axis-aligned box of the given size at its object's position.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit within maxDistance on a box of an active object whose layer is in the mask.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (GameObject o in Engine.objects)
            {
                BoxCollider box = o.GetComponent<BoxCollider>();
                if (box == null || !o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
                {
                    continue;
                }
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float lo = o.transform.position[i] - box.size[i] / 2 - ray.origin[i];
                    float hi = lo + box.size[i];
                    float d = ray.direction[i];
                    if (d == 0)
                    {
                        far = lo > 0 || hi < 0 ? -1 : far;
                        continue;
                    }
                    near = Math.Max(near, Math.Min(lo / d, hi / d));
                    far = Math.Min(far, Math.Max(lo / d, hi / d));
                }
                if (near <= far)
                {
                    maxDistance = near;
                    hitInfo.point = ray.origin + ray.direction * near;
                    found = true;
                }
            }
            return found;
        }
    }
}
