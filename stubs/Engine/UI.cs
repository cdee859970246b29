// Stand-in for Unity's UI module: UnityEvent, Graphic, Text, Image, Selectable, Button, InputField, CanvasGroup and Canvas.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// The listeners of a UI event, called in the order they were added.
	/// </summary>
	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();

		/// <summary>
		/// A copy for Instantiate: map gives the copy of each listener's target (or the target
		/// itself when it lies outside the copied hierarchy), so a copied button calls its own
		/// copy's methods, as an inspector-wired button does in Unity.
		/// </summary>
		internal UnityEventBase Copy(Func<object, object> map)
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.calls = new List<Delegate>();
			foreach (Delegate call in calls)
			{
				object target = call.Target == null ? null : map(call.Target);
				copy.calls.Add(target == call.Target ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method));
			}
			return copy;
		}
	}

	/// <summary>
	/// An event with no argument.
	/// </summary>
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}
	}

	/// <summary>
	/// An event with one argument.
	/// </summary>
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEngine
{
	/// <summary>
	/// Fades and locks a UI branch: alpha (kept in 0..1), interactable, blocksRaycasts.
	/// </summary>
	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;

		public float alpha
		{
			get => m_Alpha;
			set => m_Alpha = Mathf.Clamp01(value);
		}
	}

	/// <summary>
	/// The root of a UI; shown while its object is active.
	/// </summary>
	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Something drawn on a canvas, in a colour.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	/// <summary>
	/// A text label.
	/// </summary>
	public class Text : Graphic
	{
		public string text = "";
	}

	/// <summary>
	/// A picture.
	/// </summary>
	public class Image : Graphic
	{
		public Sprite sprite;
	}

	/// <summary>
	/// A selectable's tints for its states.
	/// </summary>
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
	}

	/// <summary>
	/// A control the player can use while it is interactable.
	/// </summary>
	public class Selectable : Behaviour
	{
		public bool interactable = true;

		public ColorBlock colors = new ColorBlock
		{
			normalColor = Color.white,
			highlightedColor = new Color(0.96f, 0.96f, 0.96f),
			pressedColor = new Color(0.78f, 0.78f, 0.78f),
			disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
		};

		/// <summary>
		/// Whether a tap reaches it: active, enabled, interactable, and no enabled CanvasGroup
		/// on it or above it locked (interactable or blocksRaycasts off).
		/// </summary>
		public bool IsInteractable()
		{
			if (!interactable || !enabled || !gameObject.activeInHierarchy)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && (!group.interactable || !group.blocksRaycasts))
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A button; Press stands for the player's tap.
	/// </summary>
	public class Button : Selectable
	{
		/// <summary>
		/// The click event's type, as Unity names it.
		/// </summary>
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// A tap (the host's): calls onClick if the button can be used; false if it cannot.
		/// </summary>
		public bool Press()
		{
			if (!IsInteractable())
			{
				return false;
			}
			onClick.Invoke();
			return true;
		}
	}

	/// <summary>
	/// A text box. Setting text to something new raises onValueChanged; EndEdit stands for the
	/// player typing and closing the keyboard.
	/// </summary>
	public class InputField : Selectable
	{
		/// <summary>
		/// The change event's type, as Unity names it.
		/// </summary>
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		/// <summary>
		/// The end-of-edit event's type, as Unity names it.
		/// </summary>
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[SerializeField] string m_Text = "";
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();

		public string text
		{
			get => m_Text;
			set
			{
				value = value ?? "";
				if (m_Text != value)
				{
					m_Text = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		/// <summary>
		/// Typing (the host's): sets text and raises onEndEdit, if the field can be used; false if
		/// it cannot.
		/// </summary>
		public bool EndEdit(string text)
		{
			if (!IsInteractable())
			{
				return false;
			}
			this.text = text;
			onEndEdit.Invoke(m_Text);
			return true;
		}
	}
}
