// Stand-in for the Unity engine: the UI controls that the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ForEach(l =>
        {
            try { l(); }
            catch (Exception e) { Engine.Report(e); }
        });
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The stand-in has no layout: an image shows at its sprite's size already.
        public void SetNativeSize() { }
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Scrollbar : Component
    {
        private float _size = 1;
        public float size { get => _size; set => _size = Math.Clamp(value, 0, 1); }
    }

    public class Slider : Component
    {
        public float value;
    }
}
