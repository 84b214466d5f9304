// Stand-in for the Unity engine, the host program: not the app and not the engine's code. Vectors, rays, time
// and the touch input that the scripts in src/ read; the host sets each frame's touches (Host.Frame).
using System;
using System.Globalization;

namespace UnityEngine {
    public record struct Vector2(float x, float y) {
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public record struct Vector3Int(int x, int y, int z);

    public record struct Vector3(float x, float y, float z) {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public record struct Color(float r, float g, float b, float a) {
        public static Color blue => new Color(0, 0, 1, 1);
    }

    // Only the translation that src/ builds: a tilemap adds it to its cell's anchor.
    public struct Matrix4x4 {
        internal Vector3 translation;
        public static Matrix4x4 Translate(Vector3 v) => new Matrix4x4 { translation = v };
    }

    public static class Mathf {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction * (1 / MathF.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z));
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public static class Time {
        public static float deltaTime => 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    // As on a phone, the first touch also acts as mouse button 0.
    public static class Input {
        internal static Touch[] now = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches => (Touch[])now.Clone();
        public static int touchCount => now.Length;
        public static Touch GetTouch(int index) => now[index];
        public static bool GetMouseButton(int button) => now.Length > 0 && now[0].phase != TouchPhase.Ended && now[0].phase != TouchPhase.Canceled;
        public static bool GetMouseButtonDown(int button) => now.Length > 0 && now[0].phase == TouchPhase.Began;
    }
}
