// Stand-in for the Unity engine (not Unity's code): drawing, animation, sound and camera
// components, with only the members that the game's scripts and the example call. Nothing is
// really drawn or played: a frame that Engine.Show asks for is printed, and a sound prints its name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Each renderer, a copy's too, has its own material.
    /// </summary>
    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// A blank placeholder: a name, a pivot in pixels and its pixels per unit.
    /// </summary>
    public class Sprite : Object
    {
        public Vector2 pivot;
        public float pixelsPerUnit = 100;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("Sound: " + clip?.name);
        }
    }

    /// <summary>
    /// current is the camera that draws the frame, while it is drawn.
    /// </summary>
    public class Camera : Component
    {
        public static Camera current { get; internal set; }
        public int pixelWidth = 320;
        public int pixelHeight = 180;
        public float orthographicSize = 5;
    }
}
