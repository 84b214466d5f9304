// Stand-in for the Unity engine, the host program: not the app and not the engine's code. Camera, physics
// raycasts, renderers' values, the animator's bools and the application, with only what src/ calls.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
    // Looks along +z with no rotation, on a 1280 x 720 screen.
    public class Camera : Behaviour {
        const float Width = 1280, Height = 720;
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;

        public static Camera main => Host.Scene.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// The screen size is fixed and the camera's rotation is not used; Unity uses the actual
        /// screen and the camera's full transform.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) {
            float x = 2 * p.x / Width - 1, y = 2 * p.y / Height - 1;
            float h = orthographic ? orthographicSize : MathF.Tan(fieldOfView * MathF.PI / 360);
            Vector3 side = new Vector3(x * h * Width / Height, y * h, 0);
            return orthographic ? new Ray(transform.position + side, new Vector3(0, 0, 1)) : new Ray(transform.position, side + new Vector3(0, 0, 1));
        }

        // The point p.z in front of the camera: the camera's own position for z 0 on a perspective camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Ray r = ScreenPointToRay(p);
            return r.GetPoint(p.z / r.direction.z);
        }
    }

    public struct RaycastHit {
        public Transform transform;
    }

    public abstract class Collider : Component {
        public Vector3 center;
        internal abstract Vector3 Half();
    }

    public class BoxCollider : Collider {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Half() => size * 0.5f;
    }

    public class CapsuleCollider : Collider {
        public float radius = 0.5f, height = 1;
        public int direction = 1;

        internal override Vector3 Half() {
            float l = Math.Max(height / 2, radius);
            return new Vector3(direction == 0 ? l : radius, direction == 1 ? l : radius, direction == 2 ? l : radius);
        }
    }

    // Hits the nearest active collider of the scene as a box around the object's position times its localScale.
    public static class Physics {
        public static bool Raycast(Ray ray) => Raycast(ray, out _, float.PositiveInfinity);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);

        /// <summary>
        /// Every collider, capsules too, is treated as an axis-aligned box and the object's
        /// rotation is ignored, unlike Unity, which uses the real shape and rotation.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
            hit = default;
            foreach (Collider c in Host.Scene.SelectMany(g => g.GetComponents<Collider>())) {
                Vector3 s = c.transform.localScale, h = c.Half(), o = c.transform.position;
                float[] mid = { o.x + c.center.x * s.x, o.y + c.center.y * s.y, o.z + c.center.z * s.z };
                float[] half = { Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z) };
                float[] from = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++) {
                    if (dir[i] == 0) {
                        if (Math.Abs(from[i] - mid[i]) > half[i]) far = -1;
                        continue;
                    }
                    float t1 = (mid[i] - half[i] - from[i]) / dir[i], t2 = (mid[i] + half[i] - from[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) {
                    maxDistance = near;
                    hit.transform = c.transform;
                }
            }
            return hit.transform != null;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public bool flipX;
    }

    public class TextMesh : Component {
        public string text;
    }

    public class LineRenderer : Component {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Behaviour {
        System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public static class Application {
        public static void Quit() { Host.quit = true; }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing; in Unity the ray appears in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // There is no renderer: the capture is a blank 1 x 1 PNG.
    public static class ScreenCapture {
        public static void CaptureScreenshot(string filename) {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
        }
    }

    public class WaitForSeconds {
        /// <summary>
        /// The seconds are ignored; in Unity a coroutine yielding this object waits that long.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }
}
