using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace RampantEvolution
{
    public static class AssetHelper
    {
        // Status effects that ObjectDB takes in when it wakes (ObjectDBPatches).
        public static List<StatusEffect> StatusEffects = new List<StatusEffect>();

        // Loads an asset bundle embedded in the mod's assembly under that name.
        public static AssetBundle LoadAssetBundle(string name)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                return AssetBundle.LoadFromStream(stream);
            }
        }

        public static T RegisterStatusEffect<T>() where T : StatusEffect
        {
            T se = ScriptableObject.CreateInstance<T>();
            StatusEffects.Add(se);
            return se;
        }
    }
}
