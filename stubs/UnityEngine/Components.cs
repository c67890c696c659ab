// Stands in for the Unity engine (see README.md): sprites, animator, UI text, 2D physics and
// audio, as plain records with the little behaviour that the game relies on. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> flags = new Dictionary<string, bool>();
        internal List<Sprite> sprites = new List<Sprite>();
        int frame;

        public void SetBool(string name, bool value) => flags[name] = value;

        /// <summary>The flags that are set, for the player's screen.</summary>
        public IEnumerable<string> trueFlags => flags.Where(f => f.Value).Select(f => f.Key);

        // Steps the renderer through the animation's sprites, one a frame, looping.
        internal override void Tick()
        {
            if (sprites.Count > 0)
                GetComponent<SpriteRenderer>().sprite = sprites[++frame % sprites.Count];
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
        public float gravityScale = 1;

        // Moves by the velocity under gravity and lands on a solid box that it falls into from above.
        internal void Move(List<Collider2D> boxes)
        {
            velocity.y -= 9.81f * gravityScale * Engine.deltaTime;
            Collider2D box = GetComponent<Collider2D>();
            float bottom = box == null ? 0 : box.Bottom;
            transform.position += velocity * Engine.deltaTime;
            foreach (Collider2D solid in boxes.Where(s => box != null && !s.isTrigger && box.Meets(s) && bottom >= s.Top - 0.001f))
            {
                transform.position += new Vector3(0, solid.Top - box.Bottom, 0);
                velocity.y = 0;
            }
        }
    }

    /// <summary>A box collider.</summary>
    public class Collider2D : Component
    {
        public Vector3 size = new Vector3(1, 1, 0);
        public bool isTrigger;
        List<Collider2D> touching = new List<Collider2D>();

        internal float Top => transform.position.y + size.y / 2;
        internal float Bottom => transform.position.y - size.y / 2;

        // The boxes of one object and its children never meet.
        internal bool Meets(Collider2D other) => Root(transform) != Root(other.transform)
            && Math.Abs(transform.position.x - other.transform.position.x) < (size.x + other.size.x) / 2
            && Math.Abs(transform.position.y - other.transform.position.y) < (size.y + other.size.y) / 2;

        static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        internal void Trigger(List<Collider2D> boxes)
        {
            List<Collider2D> now = boxes.Where(Meets).ToList();
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                now.ForEach(other => Engine.Send(script, "OnTriggerStay2D", other));
                touching.Except(now).ToList().ForEach(other => Engine.Send(script, "OnTriggerExit2D", other));
            }
            touching = now;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop;
        bool isPlaying;

        public void Play() => isPlaying = true;

        // The play position advances with the frames, and stops or loops at the clip's end.
        internal override void Tick()
        {
            if (!isPlaying)
                return;
            time += Engine.deltaTime * pitch;
            if (time >= clip.length)
            {
                isPlaying = loop;
                time = loop ? time - clip.length : 0;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }
}
