// Stand-in for Unity's UnityEngine.ParticleSystem (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>A particle effect; only how it scales is kept.</summary>
    public class ParticleSystem : Component
    {
        public ParticleSystemScalingMode scalingMode { get; set; } = ParticleSystemScalingMode.Local;
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy,
        Local,
        Shape
    }
}
