// Stand-in for Unity's UI library (UnityEngine.UI): graphics, text, images and selectable controls holding their values.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public class TextGenerator
    {
        public readonly List<UILineInfo> lines = new List<UILineInfo>();
        public int lineCount => lines.Count;

        /// <summary>
        /// Lines start only after newline characters, with no wrapping by width. Unity's generator
        /// also breaks lines where text wraps inside the rect.
        /// </summary>
        internal void Populate(string text)
        {
            lines.Clear();
            lines.Add(new UILineInfo { startCharIdx = 0 });
            for (int i = 0; i < text.Length; i++)
                if (text[i] == '\n')
                    lines.Add(new UILineInfo { startCharIdx = i + 1 });
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        internal static readonly List<Text> live = new List<Text>();
        readonly TextGenerator generator = new TextGenerator();
        string value = "";
        bool dirty = true;

        public virtual string text
        {
            get { return value; }
            set { this.value = value ?? ""; dirty = true; }
        }

        public TextGenerator cachedTextGenerator => generator;

        internal void Rebuild()
        {
            if (!dirty)
                return;
            generator.Populate(value);
            dirty = false;
        }

        protected override void OnEnable() => live.Add(this);
        protected override void OnDisable() => live.Remove(this);
        void LateUpdate() => Rebuild();
    }

    public class Image : MaskableGraphic
    {
        float fill = 1;

        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        public virtual void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float current;
        float min;

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }

        /// <summary>
        /// The upper bound is fixed at 1 because this stub has no maxValue. Unity clamps to
        /// minValue and maxValue, and maxValue defaults to 1.
        /// </summary>
        void Set(float v) => current = Mathf.Clamp(v, min, 1);
    }

    public class Dropdown : Selectable { }

    public class ScrollRect : UIBehaviour
    {
        float vertical = 1;

        public float verticalNormalizedPosition { get { return vertical; } set { vertical = Mathf.Clamp01(value); } }
    }
}
