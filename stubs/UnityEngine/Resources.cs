// Stand-in for Unity's Resources: an asset is the JSON file Resources/<path>.json beside the game,
// one instance per path, named after its file. "$type" names its class; every other key fills the
// serialized field of that name. A string where an asset is expected names another resource, and
// for art with no such file it gives a blank placeholder of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    public static class Resources {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Unity's Resources has no such member; clearing the cache makes later loads build new
        /// instances from their files.
        /// </summary>
        internal static void Reset() => loaded.Clear();

        public static Object Load(string path) => Load(path, null);

        static Object Load(string path, Type expected) {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(Root, path + ".json");
            bool art = expected == typeof(GameObject) || expected == typeof(Sprite) || expected == typeof(AudioClip) || expected == typeof(AnimationClip);
            if (!File.Exists(file)) {
                if (!art) return null;
                string name = Path.GetFileName(path);
                asset = expected == typeof(GameObject) ? Engine.MakePrefab(new GameObject(name)) : (Object)Activator.CreateInstance(expected);
                asset.name = name;
                return loaded[path] = asset;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
                JsonElement json = doc.RootElement;
                Type type = json.TryGetProperty("$type", out JsonElement t) ? FindType(t.GetString()) : expected;
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
                Fill(asset, json);
            }
            return asset;
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
            ?? throw new TypeLoadException("No class named " + name);

        static void Fill(object target, JsonElement json) {
            foreach (FieldInfo f in Engine.SerializedFields(target.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(target, Read(value, f.FieldType));
        }

        static object Read(JsonElement json, Type type) {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(float)) return json.GetSingle();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type == typeof(string)) return json.GetString();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (typeof(Object).IsAssignableFrom(type)) return Load(json.GetString(), type);
            if (type.IsArray) {
                Array array = Array.CreateInstance(type.GetElementType(), json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray()) array.SetValue(Read(item, type.GetElementType()), i++);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type)) {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            Fill(value, json);
            return value;
        }
    }
}
