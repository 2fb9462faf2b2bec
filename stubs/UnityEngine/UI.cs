// A stand-in for Unity's UI, not Unity: only the members that Quest1's scripts call.
namespace UnityEngine.UI
{
	/// <summary>A UI button.</summary>
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	/// <summary>A UI image.</summary>
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A UI label.</summary>
	public class Text : MonoBehaviour
	{
		public string text;
	}
}
