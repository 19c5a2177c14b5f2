// Stand-in for Unity's drawing components (Renderer, SpriteRenderer, Animation, ParticleSystem, Light, Canvas)
// and UnityEngine.U2D.SpriteAtlas: they hold and record values; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    // Play records the clip name; with no clips to run, the clip counts as playing until another Play.
    public sealed class Animation : Behaviour
    {
        [NonSerialized] private string m_Playing;
        public bool Play(string animation) { m_Playing = animation; return true; }
        public bool isPlaying { get { return m_Playing != null; } }
        public bool IsPlaying(string name) { return m_Playing == name; }
    }

    // Emit records how many particles were emitted.
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] private int m_Emitted;
        public void Emit(int count) { m_Emitted += count; }
        public int particleCount { get { return m_Emitted; } }
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] private float m_Range = 10f;
        public float range { get { return m_Range; } set { m_Range = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_WorldCamera;
        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        // No layout is computed, so there is nothing to bring up to date.
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.U2D
{
    // No atlas content: GetSprite gives a blank clone of the named sprite, named "<name>(Clone)" as Unity names clones.
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            sprite.name = name + "(Clone)";
            return sprite;
        }
    }
}
