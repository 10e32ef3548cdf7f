// Stand-in for the rest of the touch library that src/ObserverDrag.cs declares part of. ObserverCollider
// is a touchable button, ObserverTouch one finger's touch on it, ObserverMultiTouch the fingers on the
// screen, which the host presses onto buttons; Animation2D is only named there.
using System.Collections.Generic;
using UnityEngine;

public class ObserverCollider : MonoBehaviour {
	public event ObserverColliderTouchEventHandler TouchDown;
	public event ObserverColliderTouchEventHandler TouchUp;

	/// <summary>
	/// What a hit test finds: an active object of the scene whose Collider is enabled.
	/// </summary>
	internal bool touchable {
		get {
			Collider c = GetComponent<Collider>();
			return gameObject.live && c != null && c.enabled;
		}
	}

	internal void Down(ObserverTouch touch) => TouchDown?.Invoke(touch);
	internal void Up(ObserverTouch touch) => TouchUp?.Invoke(touch);
}

public class ObserverTouch {
	public int fingerId;
	public ObserverCollider TouchCollider;
}

public class ObserverMultiTouch {
	static readonly Dictionary<int, ObserverTouch> fingers = new Dictionary<int, ObserverTouch>();

	/// <summary>
	/// A finger goes down on the button: TouchDown, if a hit test finds it.
	/// </summary>
	public static void Press(int fingerId, ObserverCollider button) {
		fingers.Remove(fingerId);
		if (!button.touchable) return;
		var touch = new ObserverTouch { fingerId = fingerId, TouchCollider = button };
		fingers[fingerId] = touch;
		button.Down(touch);
	}

	/// <summary>
	/// The finger lifts: TouchUp on its button, if a hit test still finds it.
	/// </summary>
	public static void Release(int fingerId) {
		if (fingers.Remove(fingerId, out ObserverTouch touch) && touch.TouchCollider.touchable) touch.TouchCollider.Up(touch);
	}
}

public class Animation2D : MonoBehaviour {
}
