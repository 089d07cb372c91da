// Stand-in for UnityEngine's cameras and physics: orthographic cameras that look along +z, and rays
// cast against the enabled box colliders of active objects (axis-aligned; own scale, no rotation).
using System;

namespace UnityEngine
{
    /// <summary>
    /// The camera maps world x and y linearly around its own position, with half-height
    /// orthographicSize and half-width scaled by the aspect (5 on 1920×1080 gives about 8.89), and
    /// Raycast slab-tests each collider's bounds, keeping the nearest entry within range.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize = 5f;

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 vCam = transform.position;
            return new Vector3(
                ((position.x - vCam.x) / halfWidth + 1f) * Screen.width / 2f,
                ((position.y - vCam.y) / orthographicSize + 1f) * Screen.height / 2f,
                position.z - vCam.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 vCam = transform.position;
            return new Vector3(
                vCam.x + (position.x * 2f / Screen.width - 1f) * halfWidth,
                vCam.y + (position.y * 2f / Screen.height - 1f) * orthographicSize,
                vCam.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }

        public bool Contains(Vector3 point)
        {
            Vector3 vMin = min, vMax = max;
            return point.x >= vMin.x && point.x <= vMax.x && point.y >= vMin.y && point.y <= vMax.y
                && point.z >= vMin.z && point.z <= vMax.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale)); } }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled box collider of an active object that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float fNearest = float.MaxValue;
            foreach (BoxCollider collider in Object.FindObjectsOfType<BoxCollider>())
            {
                float fDistance;
                if (!collider.enabled || !Enters(ray, collider.bounds, out fDistance)) continue;
                if (fDistance <= maxDistance && fDistance < fNearest)
                {
                    fNearest = fDistance;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }

        static bool Enters(Ray ray, Bounds bounds, out float fDistance)
        {
            // fEnter starts at 0, so a ray starting inside a box hits it at distance 0, while
            // Unity's Raycast skips colliders that contain the origin.
            float fEnter = 0f, fExit = float.MaxValue;
            float[] arrOrigin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] arrDirection = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] arrMin = { bounds.min.x, bounds.min.y, bounds.min.z };
            float[] arrMax = { bounds.max.x, bounds.max.y, bounds.max.z };
            fDistance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(arrDirection[i]) < 1e-9f)
                {
                    if (arrOrigin[i] < arrMin[i] || arrOrigin[i] > arrMax[i]) return false;
                    continue;
                }
                float t1 = (arrMin[i] - arrOrigin[i]) / arrDirection[i];
                float t2 = (arrMax[i] - arrOrigin[i]) / arrDirection[i];
                fEnter = Math.Max(fEnter, Math.Min(t1, t2));
                fExit = Math.Min(fExit, Math.Max(t1, t2));
            }
            fDistance = fEnter;
            return fEnter <= fExit;
        }
    }
}
