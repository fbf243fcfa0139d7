// Stand-in for the Unity engine: UnityEngine.Ray and Plane.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Ray normalizes its direction whenever it is set; Plane's constructor stores a unit normal
    /// and distance = -dot(normal, inPoint).
    /// </summary>
    public struct Ray
    {
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get => _direction;
            set => _direction = value.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + _direction * distance;

        public override string ToString() => "Origin: " + origin + ", Dir: " + _direction;
    }

    public struct Plane
    {
        private Vector3 _normal;
        private float _distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            _normal = inNormal.normalized;
            _distance = -Vector3.Dot(_normal, inPoint);
        }

        public Vector3 normal
        {
            get => _normal;
            set => _normal = value;
        }

        public float distance
        {
            get => _distance;
            set => _distance = value;
        }
    }
}
