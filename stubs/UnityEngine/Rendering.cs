// Stand-in for Unity's rendering types (Material, Renderer, SkinnedMeshRenderer, ParticleSystemRenderer
// and the UnityEngine.Rendering enums): nothing is drawn here, a material only keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        internal Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            m_values = new Dictionary<string, object>(source.m_values);
        }

        public void SetColor(string property, Color value)
        {
            m_values[property] = value;
        }

        public void SetFloat(string property, float value)
        {
            m_values[property] = value;
        }

        public float GetFloat(string property)
        {
            return m_values.TryGetValue(property, out object value) ? (float)value : 0;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        // Placeholder art: every renderer starts with a blank material of its own.
        public Material material = new Material("Default-Material");
        public Rendering.ShadowCastingMode shadowCastingMode;
        public bool receiveShadows = true;
        public Rendering.LightProbeUsage lightProbeUsage;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage;
        public bool allowOcclusionWhenDynamic = true;

        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool skinnedMotionVectors = true;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
    public enum LightProbeUsage { Off }
    public enum ReflectionProbeUsage { Off }
}
