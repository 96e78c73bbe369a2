// Stand-in for the Unity engine's camera, physics and particles: an orthographic Camera that honours its
// transform's rotation, Ray and RaycastHit, Physics.Raycast (the nearest collider along the ray), Collider (a box
// of a given size around its object) and ParticleSystem (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize = 5;

        public static Camera main { get { Camera[] cameras = PlayerLoop.All<Camera>(); return cameras.Length > 0 ? cameras[0] : null; } }

        float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

        /// <summary>A screen point, in pixels from the bottom left, and the depth from the camera in z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, 0);
            return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider collider in PlayerLoop.All<Collider>())
            {
                float distance = collider.Distance(ray);
                if (distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, transform = collider.transform };
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        /// <summary>How far along the ray it enters the box; infinity when it misses.</summary>
        internal float Distance(Ray ray)
        {
            float near = 0, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float low = transform.position[axis] - size[axis] / 2, high = low + size[axis];
                float origin = ray.origin[axis], direction = ray.direction[axis];
                if (direction == 0)
                {
                    if (origin < low || origin > high)
                        return float.PositiveInfinity;
                    continue;
                }
                float a = (low - origin) / direction, b = (high - origin) / direction;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : float.PositiveInfinity;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position;
            for (int axis = 0; axis < 3; axis++)
                if (Math.Abs(gap[axis]) >= (size[axis] + other.size[axis]) / 2)
                    return false;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public void Emit(int count) { }
    }
}
