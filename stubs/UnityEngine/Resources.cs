// Stand-in for the Unity engine (UnityEngine): Resources, where art is a blank placeholder and prefabs are missing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // With no type asked for, the asset is unknown.
        public static Object Load(string path) => null;

        // An asset type (AudioClip, Texture2D, Material...) gives a blank asset named after the path, the same one
        // each time; a GameObject (prefab) or a component gives null, as Unity does for a missing asset.
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            if (loaded.TryGetValue((path, type), out Object asset) && asset) return (T)asset;
            asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[(path, type)] = asset;
            return (T)asset;
        }

        public static AsyncOperation UnloadUnusedAssets() => EngineLoop.NewAsyncOperation(null);
    }
}
