// Plain stand-in of the Unity engine's UI components (no renderer): the values that the scripts set
// and the host shows.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color;
		public float fillAmount;
	}

	public class RawImage : Behaviour {
		public Texture2D texture;
	}

	public class InputField : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour { }

	public class Dropdown : Behaviour { }

	public class Scrollbar : Behaviour { }
}
