// Stand-in for Unity's platform classes (no Unity here): Time, Debug, Application, Screen, Input, Physics/Ray/RaycastHit,
// and the plain components Camera, Renderer/SpriteRenderer, Collider/BoxCollider, Canvas, CanvasGroup.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    // One line per message on standard output.
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
    }

    public static class Application
    {
        public static string version { get { return "1.0.0"; } }
        public static bool runInBackground { get; set; }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public enum ScreenOrientation { Portrait = 1 }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit { }

    // Nothing is ever hit: there is no physics world here.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
    }

    public sealed class Camera : Behaviour
    {
        float size = 5f;
        public float orthographicSize { get { return size; } set { size = value; } }
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(pos, new Vector3(0, 0, 1)); }
        // The first active camera tagged "MainCamera", else the first active camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (GameObject root in Engine.Roots)
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                    {
                        if (c.CompareTag("MainCamera")) return c;
                        if (any is null) any = c;
                    }
                return any;
            }
        }
    }

    public class Renderer : Component
    {
        Material mat;
        int order;
        public Material material { get { return mat; } set { mat = value; } }
        public int sortingOrder { get { return order; } set { order = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite spr;
        Color col = new Color(1, 1, 1);
        public Sprite sprite { get { return spr; } set { spr = value; } }
        public Color color { get { return col; } set { col = value; } }
    }

    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
    }
    public sealed class BoxCollider : Collider { }

    public sealed class Canvas : Behaviour
    {
        Camera cam;
        public Camera worldCamera { get { return cam; } set { cam = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float a = 1f;
        bool inter = true, blocks = true;
        public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
        public bool interactable { get { return inter; } set { inter = value; } }
        public bool blocksRaycasts { get { return blocks; } set { blocks = value; } }
    }
}
