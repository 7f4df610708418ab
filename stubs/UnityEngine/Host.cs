// The host's part of the Unity engine stand-in: the scene's objects, the frame loop that calls
// the scripts (Awake, Start, FixedUpdate, the physics step, Update, coroutines), the end of frame
// (destruction, level loads) and the device inputs. A host program (the example, the tests) builds
// objects from the game's classes, then calls Frame or Run; Reset clears everything.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly string[] layers = new string[32];
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt, long resumeFrame)> coroutines = new();
        static long frame;

        /// <summary>True from the first frame on: scripts added from then get Awake at once.</summary>
        internal static bool running => frame > 0;

        /// <summary>Clears the scene, time, stored prefs, input, layers and level state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
            {
                Kill(go);
            }
            destroyQueue.Clear();
            coroutines.Clear();
            Array.Clear(layers);
            frame = 0;
            Time.elapsed = 0;
            Time.timeScale = 1;
            PlayerPrefs.values.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.axes.Clear();
            Input.acceleration = Vector3.zero;
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.pendingLevel = null;
            Application.loadedLevelName = "";
            Application.quitRequested = false;
            Physics.Reset();
            Random.generator = new System.Random(0);
        }

        /// <summary>Names a layer, as a project's tag manager does.</summary>
        public static void SetLayer(int index, string name) => layers[index] = name;

        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key))
            {
                Input.down.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key))
            {
                Input.up.Add(key);
            }
        }

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;

        /// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        /// <summary>Runs frames for this much unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.frameSeconds); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Time.elapsed += Time.deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (!b.awoken)
                {
                    Awaken(b);
                }
            }
            Each(null);
            Each("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Each("Update");
            ResumeCoroutines();
            EndFrame();
        }

        /// <summary>The components of a type on active objects in the scene, in creation order.</summary>
        internal static List<T> Live<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in scene.ToArray())
            {
                if (go && go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found;
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        /// <summary>Wakes the scripts of an instantiated object at once while frames run.</summary>
        internal static void Added(GameObject go)
        {
            if (running)
            {
                foreach (MonoBehaviour b in go.transform.GetComponentsInChildren<MonoBehaviour>())
                {
                    Awaken(b);
                }
            }
        }

        /// <summary>Calls a frame method (none: Start only) on each live, enabled script; Start first where it is due.</summary>
        static void Each(string method)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (!b || !b.enabled || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Awaken(b);
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
                if (method != null)
                {
                    b.Call(method);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Advance(owner, routine);

        static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                coroutines.Add((owner, routine, Time.elapsed + wait - 1e-6, frame + 1));
            }
        }

        static void ResumeCoroutines()
        {
            var due = coroutines.FindAll(c => c.resumeFrame <= frame && c.resumeAt <= Time.elapsed);
            coroutines.RemoveAll(c => due.Contains(c) || !c.owner || !c.owner.gameObject.activeInHierarchy);
            foreach (var c in due)
            {
                if (c.owner && c.owner.gameObject.activeInHierarchy)
                {
                    Advance(c.owner, c.routine);
                }
            }
        }

        static void EndFrame()
        {
            foreach (GameObject go in destroyQueue.ToArray())
            {
                Kill(go);
            }
            destroyQueue.Clear();
            if (Application.pendingLevel != null)
            {
                foreach (GameObject go in scene.ToArray())
                {
                    if (!go.transform.root.gameObject.keptOnLoad)
                    {
                        Kill(go);
                    }
                }
                Application.loadedLevelName = Application.pendingLevel;
                Application.pendingLevel = null;
            }
            Input.down.Clear();
            Input.up.Clear();
        }

        /// <summary>Marks an object, its children and their components destroyed and drops them.</summary>
        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            go.transform.SetParent(null);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            scene.Remove(go);
        }
    }
}
