// Stand-in for Unity's UI (UnityEngine.UI): images, texts, sliders and buttons that draw nothing but
// keep fill, text, value and alpha; a cross-fade sets its target alpha at once.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Slider : Behaviour
	{
		float v;
		public float minValue, maxValue = 1;
		public float value { get => v; set => v = Math.Clamp(value, minValue, maxValue); }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
