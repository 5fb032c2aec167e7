// Stand-in for the engine's player loop and scene files: the host runs frames and builds a scene's objects
// through this class, as the engine would from a scene file.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// One frame: Start of new behaviours, Update of enabled ones on active objects, then coroutines; objects
        /// destroyed before it or during it go at its start and its end.
        /// </summary>
        public static void Frame(float seconds = 1f / 60)
        {
            DestroyDoomed();
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += seconds;
            Input.NextFrame();

            Behaviour[] live = GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToArray();
            foreach (Behaviour b in live.Where(b => !b.started && b.enabled))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (Behaviour b in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
                b.Call("Update");
            Coroutine.StepAll();
            DestroyDoomed();
        }

        private static void DestroyDoomed()
        {
            foreach (GameObject go in GameObject.Doomed.ToArray()) go.DestroyTree();
            GameObject.Doomed.Clear();
        }

        /// <summary>Runs frames of a twentieth of a second for the given time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.05f) Frame(0.05f);
        }

        /// <summary>
        /// Builds a GameObject with a component, as a scene file would: each unset public or [SerializeField]
        /// reference gets a new object (fields named ...Prefab one kept out of the scene, like an asset), then
        /// setup runs and the object comes alive with Awake and OnEnable.
        /// </summary>
        public static T Create<T>(string name, Action<T> setup = null) where T : Component
        {
            var go = new GameObject(name) { active = false };
            var component = go.AddComponent<T>();
            Fill(component);
            if (setup != null) setup(component);
            go.SetActive(true);
            return component;
        }

        private static void Fill(Component component)
        {
            for (Type t = component.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    bool reference = type == typeof(GameObject) || type == typeof(Sprite) || typeof(Component).IsAssignableFrom(type);
                    if (!reference || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(component) != null)
                        continue;
                    if (type == typeof(Sprite))
                    {
                        f.SetValue(component, new Sprite { name = f.Name });
                        continue;
                    }
                    var go = new GameObject(f.Name);
                    if (f.Name.EndsWith("Prefab"))
                        go.asset = true;
                    else
                        go.transform.SetParent(component.transform);
                    if (IsAsset(go))
                        GameObject.All.Remove(go);
                    Component part = type == typeof(GameObject) ? null : typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                    if (part != null && !(part is Transform)) Fill(part);
                    f.SetValue(component, part ?? (object)go);
                }
            }
        }

        private static bool IsAsset(GameObject go)
        {
            return go.asset || go.transform.parent != null && IsAsset(go.transform.parent.gameObject);
        }
    }
}
