// Stand-in for the Unity engine, written for this project from the scripts' calls; not Unity's code.
// This file: sprites, animation and audio state, gizmos, UI, events and the vignette volume. Nothing
// is drawn or heard: each part keeps the state that a renderer or a speaker would show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public bool enabled = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>Host-facing: the state played last.</summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        bool playing, paused;

        public bool isPlaying => playing && !paused;

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }
    }

    /// <summary>A renderer stand-in: keeps the wire cubes drawn (host-facing).</summary>
    public static class Gizmos
    {
        public static readonly List<(Vector3 center, Vector3 size)> wireCubes = new List<(Vector3, Vector3)>();

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            wireCubes.Add((center, size));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;

        public void AddListener(Action call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        public T value;

        public VolumeParameter(T value)
        {
            this.value = value;
        }

        /// <summary>
        /// Sets only the value; Unity's Override also turns on the parameter's override state,
        /// which this stub does not keep.
        /// </summary>
        public void Override(T x)
        {
            value = x;
        }
    }

    public class VolumeComponent
    {
    }

    public class VolumeProfile
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = (T)components.Find(c => c is T);
            return component != null;
        }

        /// <summary>
        /// Adds a second component of a type the profile already holds without complaint, whereas
        /// Unity's Add throws in that case; TryGet then returns the first one added.
        /// </summary>
        public T Add<T>() where T : VolumeComponent, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public VolumeParameter<float> intensity = new VolumeParameter<float>(0);
        public VolumeParameter<Color> color = new VolumeParameter<Color>(new Color(0, 0, 0, 1));
    }
}
