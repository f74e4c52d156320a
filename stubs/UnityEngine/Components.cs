// Stand-in for the Unity engine (not Unity's code): the built-in components that the game's
// scripts use. Nothing is drawn or heard; each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Behaviour
    {
        Material ownMaterial;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material => ownMaterial ?? (ownMaterial = new Material { name = name + " (Instance)" });
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Logs a line through Debug.Log, so it shows in Engine.Log; Unity plays the clip and logs
        /// nothing.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource " + name + ": play");
        }

        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) => this.collider = collider;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    // Orthographic: one screen pixel is one world unit and the middle of the screen, screen point
    // (0, 0) or viewport point (0.5, 0.5), is the camera's own position.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera camera && camera.enabled) return camera;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;

        public Vector3 WorldToViewportPoint(Vector3 position) => position - transform.position + new Vector3(0.5f, 0.5f, 0);

        public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + position - new Vector3(0.5f, 0.5f, 0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        Color baseColor = new Color(1, 1, 1, 1);
        float fadeFrom = 1, fadeTo = 1, fadeStart, fadeTime;

        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;

        // The alpha follows the last CrossFadeAlpha on the engine's clock.
        public Color color
        {
            get
            {
                float t = Engine.Progress(fadeStart, fadeTime);
                return new Color(baseColor.r, baseColor.g, baseColor.b, fadeFrom + (fadeTo - fadeFrom) * t);
            }
            set
            {
                baseColor = value;
                fadeFrom = fadeTo = value.a;
                fadeTime = 0;
            }
        }

        /// <summary>
        /// Does nothing in this stub; Unity sizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }

        /// <summary>
        /// Here the fade changes the alpha read back from color; Unity's CrossFadeAlpha fades the
        /// CanvasRenderer and leaves color as it was set.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = color.a;
            fadeTo = alpha;
            fadeStart = Time.time;
            fadeTime = duration;
        }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
