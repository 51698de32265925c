// Stand-in for Unity's engine (canvas group, particles, 2D colliders, audio), not rendering, physics or audio rebuilt: plain data holders.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
    }

    /// <summary>Records whether it plays; nothing is emitted.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    /// <summary>Triggers are delivered by the host with SendMessage("OnTriggerEnter2D", collider).</summary>
    public class Collider2D : Behaviour
    {
        [field: SerializeField] public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class AudioClip : Object { }

    /// <summary>No sound is made.</summary>
    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }
}
