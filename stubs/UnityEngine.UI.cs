// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): texts,
// images, buttons and toggles as plain data, with only the members the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
		internal UnityEvent Copy()
		{
			UnityEvent copy = new UnityEvent();
			copy.listeners.AddRange(listeners);
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		Color fadeFrom, fadeTo;
		float fadeTime, fadeDuration;
		bool fading, fadeUnscaled;

		/// <summary>
		/// Unlike Unity, which fades the CanvasRenderer and leaves color as set, this fade writes
		/// into color itself.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			if (!useAlpha) targetColor.a = color.a;
			fadeFrom = color;
			fadeTo = targetColor;
			fadeTime = 0;
			fadeDuration = duration;
			fadeUnscaled = ignoreTimeScale;
			fading = true;
			if (duration <= 0) Update();
		}
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color target = color;
			target.a = alpha;
			CrossFadeColor(target, duration, ignoreTimeScale, true);
		}
		void Update()
		{
			if (!fading) return;
			fadeTime += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = fadeDuration <= 0 ? 1 : Mathf.Clamp01(fadeTime / fadeDuration);
			color = new Color(Mathf.Lerp(fadeFrom.r, fadeTo.r, t), Mathf.Lerp(fadeFrom.g, fadeTo.g, t), Mathf.Lerp(fadeFrom.b, fadeTo.b, t), Mathf.Lerp(fadeFrom.a, fadeTo.a, t));
			fading = t < 1;
		}
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		public Sprite overrideSprite;
		public bool preserveAspect;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Behaviour
	{
		/// <summary>
		/// Setting isOn never notifies the group here, unlike Unity.
		/// </summary>
		public bool isOn;
		public ToggleGroup group;
	}

	public class ToggleGroup : Behaviour
	{
		readonly List<Toggle> toggles = new List<Toggle>();
		public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles) if (t != toggle) t.isOn = false;
		}
	}
}
