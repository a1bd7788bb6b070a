// Stand-in for the Unity engine (not Unity's code): the UI components the scripts write to.
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text { get; set; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			text = ((Text)source).text;
		}
	}

	public class Image : Behaviour {
		public Sprite sprite { get; set; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map) {
			base.CopyFrom(source, map);
			sprite = ((Image)source).sprite;
		}
	}
}
