// Stands in for part of the Unity engine: UnityEngine.SceneManagement. No scene files exist here:
// the start registers, for each scene name, a builder that makes the scene's objects in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal string name;
        internal bool loaded;

        static SceneData active;
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();

        internal static SceneData Active { get { return active; } set { active = value; } }

        /// <summary>The active scene; a default one when nothing was loaded yet.</summary>
        internal static SceneData ActiveOrDefault()
        {
            if (active == null || !active.loaded)
            {
                active = loadedScenes.Count > 0 ? loadedScenes[loadedScenes.Count - 1] : null;
                if (active == null)
                {
                    active = new SceneData { name = "Untitled", loaded = true };
                    loadedScenes.Add(active);
                }
            }
            return active;
        }
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name { get { return data == null ? null : data.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            if (data != null)
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && go.ownScene == data)
                        roots.Add(go);
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        sealed class Request
        {
            internal string name;
            internal LoadSceneMode mode;
            internal SceneData unload;
            internal AsyncOperation operation;
        }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Request> requests = new List<Request>();

        /// <summary>For the start: the builder makes the scene's root objects in code when the scene loads.</summary>
        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        /// <summary>Loads at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Only the registered names are matched here, while Unity also takes a scene path.
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.Error("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            Request r = new Request { name = sceneName, mode = mode, operation = new AsyncOperation() };
            requests.Add(r);
            return r.operation;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = scene.data;
            // This queues an unload of the only loaded scene too, while Unity refuses to unload
            // the last loaded scene.
            if (data == null || !data.loaded) return null;
            Request r = new Request { unload = data, operation = new AsyncOperation() };
            requests.Add(r);
            return r.operation;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in SceneData.loadedScenes)
                if (s.loaded && s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(SceneData.ActiveOrDefault());
        }

        /// <summary>A frame's scene step: runs the loads and unloads asked for since the last one.</summary>
        internal static void ProcessRequests()
        {
            while (requests.Count > 0)
            {
                Request r = requests[0];
                requests.RemoveAt(0);
                if (r.unload != null) Unload(r.unload);
                else Load(r.name, r.mode);
                // Each request finishes within one scene step, with progress going straight to 1,
                // while Unity's loads can span several frames. A request made while a scene is
                // being built also runs in this same step, because the loop goes on until the
                // queue is empty.
                r.operation.progressValue = 1;
                r.operation.done = true;
            }
        }

        static void Unload(SceneData data)
        {
            foreach (GameObject go in new Scene(data).GetRootGameObjects())
                Engine.DestroyNow(go);
            data.loaded = false;
            SceneData.loadedScenes.Remove(data);
            if (SceneData.Active == data) SceneData.Active = null;
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in SceneData.loadedScenes.ToArray()) Unload(s);
            SceneData data = new SceneData { name = name, loaded = true };
            SceneData.loadedScenes.Add(data);
            if (mode == LoadSceneMode.Single || SceneData.Active == null) SceneData.Active = data;
            SceneData before = Engine.buildingScene;
            Engine.buildingScene = data;
            Engine.deferring++;
            try
            {
                builders[name]();
            }
            catch (Exception e)
            {
                Messages.LogException(e, null, "building scene " + name);
            }
            finally
            {
                Engine.deferring--;
                Engine.buildingScene = before;
            }
            // Unlike Unity, no sceneLoaded or activeSceneChanged event is raised after a load.
            if (Engine.deferring == 0)
            {
                SceneStandIn.ResolveAfterBuild();
                Engine.ActivatePending();
            }
        }
    }
}
