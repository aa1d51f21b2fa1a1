// Stand-in for Unity's UI: the three widgets the scripts use, drawing nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
