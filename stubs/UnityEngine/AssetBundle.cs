// Stand-in for Unity's AssetBundle: the mod's placeholder bundle is a text file that lists its assets. A line
// at depth 0 is an asset's path (".mat" a material, else a prefab); a deeper line, indented one space a
// level, is a child object of the line above it at one level less: its name, then its component types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            List<GameObject> levels = new List<GameObject>();
            foreach (string line in new StreamReader(stream).ReadToEnd().Split('\n'))
            {
                string entry = line.TrimEnd();
                if (entry.Trim().Length == 0 || entry.StartsWith("#")) { continue; }
                int depth = entry.Length - entry.TrimStart().Length;
                string[] words = entry.Trim().Split(' ');
                if (depth == 0 && entry.EndsWith(".mat"))
                {
                    bundle.m_assets[entry] = new Material(Path.GetFileNameWithoutExtension(entry));
                    continue;
                }
                GameObject go = new GameObject(depth == 0 ? Path.GetFileNameWithoutExtension(entry) : words[0]);
                if (depth == 0) { bundle.m_assets[entry] = go; }
                else { go.transform.SetParent(levels[depth - 1].transform); }
                for (int i = 1; depth > 0 && i < words.Length; ++i)
                {
                    go.AddComponent(Type.GetType("UnityEngine." + words[i], true));
                }
                levels.RemoveRange(depth, levels.Count - depth);
                levels.Add(go);
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return m_assets.TryGetValue(name, out Object asset) ? asset as T : null;
        }
    }
}
