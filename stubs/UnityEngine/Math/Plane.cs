// Stand-in for UnityEngine.Plane (Unity engine): a plane by unit normal and distance from the origin.
using System;

namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 m_normal;
        private float m_distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_normal = inNormal.normalized;
            m_distance = -Vector3.Dot(m_normal, inPoint);
        }

        public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
        public float distance { get { return m_distance; } set { m_distance = value; } }

        public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(m_normal, p) + m_distance; }

        // enter is the distance along the ray to the plane; false when parallel or behind the origin.
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_normal);
            float ndot = -Vector3.Dot(ray.origin, m_normal) - m_distance;
            if (Math.Abs(vdot) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
