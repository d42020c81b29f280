// Stand-in for the Unity engine: vectors, rotations, colours and Unity's math helpers.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Any index other than 0 or 1 reads z, and there is no setter; Unity's indexer also
        /// writes, and throws IndexOutOfRangeException for an index outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, where Unity's normalized returns Vector3.zero
        /// for a very small magnitude.
        /// </summary>
        public Vector3 normalized => this / magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        // Approximately equal, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        /// <summary>
        /// Every vector hashes to 0 here, unlike Unity, which combines the components' hashes.
        /// </summary>
        public override int GetHashCode() => 0;

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(axis, v);
            return v + q.w * t + Vector3.Cross(axis, t);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>Degrees, turned about z, then x, then y, as in Unity.</summary>
        public static Quaternion Euler(float x, float y, float z) => About(Vector3.up, y) * About(Vector3.right, x) * About(Vector3.forward, z);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        static Quaternion About(Vector3 axis, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad / 2, sin = MathF.Sin(half);
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
        }

        /// <summary>Read back in 0..360.</summary>
        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians)
        {
            float degrees = radians * Mathf.Rad2Deg;
            degrees = degrees < 0 ? degrees + 360 : degrees;
            return degrees >= 360 ? 0 : degrees;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        // Approximately equal, as in Unity.
        public static bool operator ==(Color c, Color d) => (c.r - d.r) * (c.r - d.r) + (c.g - d.g) * (c.g - d.g) + (c.b - d.b) * (c.b - d.b) + (c.a - d.a) * (c.a - d.a) < 1e-10f;
        public static bool operator !=(Color c, Color d) => !(c == d);
        public override bool Equals(object other) => other is Color c && this == c;
        /// <summary>
        /// Every colour hashes to 0 here, unlike Unity, which hashes from the components.
        /// </summary>
        public override int GetHashCode() => 0;
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
        }

        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
                if (ray.direction[i] == 0 && (ray.origin[i] < min[i] || ray.origin[i] > max[i])) { distance = 0; return false; }
                if (ray.direction[i] != 0) { near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2)); }
            }
            distance = Math.Max(near, 0);
            return far >= distance;
        }

        /// <summary>The box of a transform's unit cube, from its scale and rotation.</summary>
        internal static Bounds Of(Transform transform)
        {
            Quaternion rotation = transform.rotation;
            Vector3 scale = transform.lossyScale;
            return new Bounds(transform.position, Abs(rotation * new Vector3(scale.x, 0, 0)) + Abs(rotation * new Vector3(0, scale.y, 0)) + Abs(rotation * new Vector3(0, 0, scale.z)));
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }

        /// <summary>As MoveTowards, the shorter way round for angles in degrees.</summary>
        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = (target - current) % 360;
            delta = delta < 0 ? delta + 360 : delta;
            delta = delta > 180 ? delta - 360 : delta;
            return -maxDelta < delta && delta < maxDelta ? target : MoveTowards(current, current + delta, maxDelta);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
        public static int RandomRange(int min, int max) => Range(min, max);
    }
}
