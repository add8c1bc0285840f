// Stand-in for the Unity engine: UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call wired in the inspector: a method of an object, with its argument; Instantiate re-points the object.</summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
        [SerializeField] internal string argumentType;
        [SerializeField] internal string argument;

        internal void Invoke()
        {
            if (target == null)
            {
                return;
            }

            var type = argumentType == null ? null : Type.GetType(argumentType);
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public,
                null, type == null ? Type.EmptyTypes : new[] { type }, null);
            method.Invoke(target, type == null ? null : new[] { Convert.ChangeType(argument, type) });
        }
    }

    [Serializable]
    public class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                call.Invoke();
            }

            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        /// <summary>
        /// Only runtime listeners run here and the persistent calls in the base class are skipped,
        /// while Unity's UnityEvent&lt;T0&gt; invokes them as well.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        internal PointerEventData(Vector2 position) => this.position = position;

        public Vector2 position { get; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>The event system's part of a click: each event goes to the first object up the hierarchy that handles it.</summary>
    internal static class ExecuteEvents
    {
        public static void Click(GameObject target)
        {
            var data = new PointerEventData(target.transform.position);
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        private static void Execute<T>(GameObject target, Action<T> handle)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
                if (handlers.Length == 0)
                {
                    continue;
                }

                foreach (var handler in handlers)
                {
                    try
                    {
                        handle(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                return;
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual Material material
        {
            // An unset material is loaded from Resources by name and cached in the field; Unity's
            // Graphic returns its default canvas material without storing it.
            get => m_Material ?? (m_Material = Resources.Load<Material>("Default UI Material"));
            set => m_Material = value;
        }

        public bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>
        /// Empty here, so no vertices are added; Unity's Graphic fills vh with a quad for its rect.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    /// <summary>A canvas's raycaster, held only: no raycast is computed, and Host.Click reaches a graphic without one.</summary>
    public class GraphicRaycaster : Behaviour
    {
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Font m_Font;

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }

        public Font font
        {
            get => m_Font;
            set => m_Font = value;
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private SpriteState m_SpriteState;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public SpriteState spriteState
        {
            get => m_SpriteState;
            set => m_SpriteState = value;
        }

        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [SerializeField] private UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick => m_OnClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndClickable)
            {
                onClick.Invoke();
            }
        }

        private bool isActiveAndClickable => interactable && enabled && gameObject.activeInHierarchy;
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;
        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public float value
        {
            get => m_Value;
            // There is no clamping to a min and max, no whole-number rounding and no fill update,
            // and the event fires on every set even when the value is unchanged; Unity's Slider
            // clamps and skips the event when the value does not change.
            set
            {
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public RectTransform fillRect
        {
            get => m_FillRect;
            set => m_FillRect = value;
        }

        public UnityEvent<float> onValueChanged => m_OnValueChanged;
    }

    public struct UIVertex
    {
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        /// <summary>
        /// vertices is never filled, so nothing is added to the stream, unlike Unity, which adds
        /// the helper's triangles.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream) => stream.AddRange(vertices);
    }
}
