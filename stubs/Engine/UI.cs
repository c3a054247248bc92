// Stand-in for Unity's UI, events and event system (not the engine): components holding their
// values, and listeners the host's clicks invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);
	public class UnityEventBase { }
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction a) { m_calls.Add(a); }
		public void RemoveListener(UnityAction a) { m_calls.Remove(a); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in m_calls.ToArray()) a(); }
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) { m_calls.Add(a); }
		public void RemoveListener(UnityAction<T0> a) { m_calls.Remove(a); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke(T0 v) { foreach (UnityAction<T0> a in m_calls.ToArray()) a(v); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem es) { }
		public Vector2 position { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerEnter { get; set; }
		public int clickCount { get; set; } = 1;
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		/// <summary>
		/// Always false in this stub; Unity tests whether the pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public GameObject currentSelectedGameObject { get; set; }
		public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
	}
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public Material material { get; set; }
		/// <summary>
		/// Always null in this stub; Unity returns the graphic's RectTransform.
		/// </summary>
		public RectTransform rectTransform { get { return null; } }
		public void CrossFadeAlpha(float a, float d, bool i) { }
	}
	public abstract class MaskableGraphic : Graphic { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 14;
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		/// <summary>
		/// Estimated as half the font size per character; Unity measures the laid-out glyphs. For
		/// 10 characters at size 14: 10 * 14 * 0.5 = 70.
		/// </summary>
		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public float fillAmount { get; set; } = 1;
		public Type type { get; set; }
		public bool preserveAspect { get; set; }
		public void SetNativeSize() { }
	}
	public class RawImage : MaskableGraphic { public Texture texture { get; set; } }
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public void Select() { }
	}
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData e) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
		internal override Component CloneFor(GameObject go) { Button b = (Button)base.CloneFor(go); b.onClick = new ButtonClickedEvent(); return b; }
	}
	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff { get; set; } }
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool m_bOn;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public ToggleGroup group { get; set; }
		public Graphic graphic { get; set; }
		/// <summary>
		/// isOn here ignores group, so turning one toggle on leaves the others in its ToggleGroup
		/// on, unlike Unity.
		/// </summary>
		public bool isOn { get { return m_bOn; } set { if (m_bOn == value) return; m_bOn = value; onValueChanged.Invoke(value); } }
		public void OnPointerClick(PointerEventData e) { if (interactable) isOn = !isOn; }
	}
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string m_strText = string.Empty;
		public string text { get { return m_strText; } set { m_strText = value ?? string.Empty; onValueChanged.Invoke(m_strText); } }
		Graphic m_placeholder;
		/// <summary>The scene's "Placeholder" child, made blank when no other is set.</summary>
		public Graphic placeholder { get { return m_placeholder ?? (m_placeholder = transform.Find("Placeholder").GetComponent<Text>()); } set { m_placeholder = value; } }
		public Text textComponent { get; set; }
		public int characterLimit { get; set; }
		public bool isFocused { get; set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float m_fValue;
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		/// <summary>
		/// Each set raises onValueChanged, even when the clamped value is unchanged; Unity's Slider
		/// raises it only on a change.
		/// </summary>
		public float value { get { return m_fValue; } set { m_fValue = Mathf.Clamp(value, minValue, maxValue); onValueChanged.Invoke(m_fValue); } }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
	}
	public class Scrollbar : Selectable { public float value { get; set; } public float size { get; set; } }
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public Vector2 normalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
		public float horizontalNormalizedPosition { get; set; }
		public bool vertical { get; set; } = true;
		public bool horizontal { get; set; }
	}
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution { get; set; } }
	public class GraphicRaycaster : UIBehaviour { }
	public class LayoutElement : UIBehaviour { }
	public class GridLayoutGroup : UIBehaviour { }
	public class ContentSizeFitter : UIBehaviour { }
	public class Outline : UIBehaviour { }
	public class Mask : UIBehaviour { }
}
