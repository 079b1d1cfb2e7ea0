// Stand-in for Unity's UnityEngine.Collider and UnityEngine.BoxCollider (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>The part the hand's ray and fingers hit; it can be switched off.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }
}
