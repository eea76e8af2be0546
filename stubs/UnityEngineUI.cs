// Stand-in for the engine's UI controls (UnityEngine.UI), its scene loader
// (UnityEngine.SceneManagement) and its audio namespace (UnityEngine.Audio): the members that the
// scripts call, plus the action that a button's click runs, which the host wires. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public sealed class Image : Behaviour
    {
        float fill = 1f;

        /// <summary>Kept in 0..1, as the engine does.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }

    public sealed class Slider : Behaviour
    {
        float current;

        /// <summary>Kept in the slider's range, 0..1.</summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0f, 1f);
        }
    }

    public sealed class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Action onClick;
    }

    public sealed class CanvasScaler : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
    }
}
