// Plain stand-in for the engine's UnityEngine.UI: texts, images and buttons that keep their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public int fontSize;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Button : Component {
		public Image image = new Image();
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			List<Action> listeners = new List<Action>();

			public void AddListener(Action call) {
				listeners.Add(call);
			}

			public void Invoke() {
				foreach (Action call in listeners) {
					call();
				}
			}
		}
	}
}
