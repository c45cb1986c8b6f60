// Host API of the UnityEngine stand-in (not Unity API; no engine on these machines): what the example and the tests
// use to start a fresh world, load scenes, run frames, spawn wired objects, find and click them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        public static event Action WorldReset;
        public static Action<string> DefaultSceneLoader;
        public static Action<string> LogSink = Console.WriteLine;

        // Drops every scene object (no messages) and the engine's static state, then raises WorldReset.
        public static void NewWorld(string persistentDataPath)
        {
            Engine.Reset();
            Resources.Reset();
            Time.time = 0f;
            Time.frameCount = 0;
            Application.loadedLevelName = "Main";
            Application.loadedLevel = 0;
            Application.targetFrameRate = -1;
            Application.persistentDataPath = persistentDataPath;
            DefaultSceneLoader = null;
            WorldReset?.Invoke();
        }

        // Scene indexes follow registration order; "Main" is 0.
        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
            Engine.SceneIndex(name);
        }

        // Runs a scene build as a scene file loads: no Awake/OnEnable until every object and field is in place.
        public static void BuildScene(Action build) => Engine.Build(build);

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void StepSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-3));

        // "A/B/C": parents found (inactive too) or created; C is new and active, with the components in order, its
        // unassigned fields wired (see Fields.Wire); Awake/OnEnable run once all of it is in place.
        public static GameObject Spawn(string path, params Type[] components)
        {
            string[] parts = path.Split('/');
            GameObject go = null;
            Engine.Build(() =>
            {
                Transform parent = null;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    GameObject p = i == 0 ? Find(parts[0]) : parent.Find(parts[i])?.gameObject;
                    parent = (p ?? new GameObject(parts[i], parent)).transform;
                }
                go = new GameObject(parts[parts.Length - 1], parent);
                List<Component> added = new List<Component>();
                foreach (Type t in components) added.Add(go.AddComponent(t));
                foreach (Component c in added) Fields.Wire(c, 1);
            });
            return go;
        }

        // "A/B/C" or a bare name; inactive objects too.
        public static GameObject Find(string path) => Engine.FindPath(path, false);

        // NGUI's click: OnPress(true), OnPress(false), OnClick, only to an active object with an enabled collider.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool enabled = false;
            foreach (Component c in go.components) if (!c.destroyed && c is Collider col && col.enabled) enabled = true;
            if (!enabled) return false;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        public static IEnumerable<GameObject> SceneObjects() => Engine.SceneObjects();

        public static void SetResourceText(string path, string text) => Resources.SetText(path, text);
    }
}
