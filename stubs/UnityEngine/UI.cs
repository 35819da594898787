// Stand-in for the game engine's UI: plain values, nothing drawn. Buttons and sliders call what the
// scene binds to them.
using System;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color32 color = new Color32(255, 255, 255, 255);
	}

	public class Image : Component
	{
		float fill = 1f;
		public Sprite sprite;
		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount
		{
			get => fill;
			set => fill = Math.Clamp(value, 0f, 1f);
		}
	}

	public class Button : Component
	{
		public bool interactable = true;
		public Action onClick;
	}

	public class Slider : Component
	{
		float current;
		public Action<float> onValueChanged;

		/// <summary>Kept between 0 and 1; a change calls onValueChanged, as a drag would.</summary>
		public float value
		{
			get => current;
			set
			{
				value = Math.Clamp(value, 0f, 1f);
				if (value == current) return;
				current = value;
				onValueChanged?.Invoke(value);
			}
		}
	}
}
