// Stand-in for Unity's UI package (UnityEngine.UI): the members that src/ calls. Art is blank.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		// Sprites are blank placeholders: there is no size to take.
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;

		// A property, so that each copy made by Instantiate has listeners of its own.
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}
}
