// Stand-in for the iTween tweening library: Hash, ScaleTo, MoveTo, RotateTo and the ease types the
// game's scripts name. A tween is a component on its object that moves, turns or scales it frame by frame
// along the ease curve, then sends its oncomplete message; a time of 0 applies at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInBack, easeOutBack }

	enum Kind { scale, move, rotate }

	Kind kind;
	Vector3 from, to;
	float duration, elapsed;
	EaseType ease;
	bool local, unscaled;
	string oncomplete;
	object oncompleteparams;
	GameObject oncompletetarget;

	/// <summary>
	/// Keys and values in turn.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.scale);
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.move);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, Kind.rotate);

	/// <summary>
	/// A missing axis keeps its value; a new tween of the same kind replaces the running one.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, Kind kind) {
		foreach (Component c in target.components.ToArray()) {
			if (c is iTween running && running.kind == kind) running.Stop();
		}
		var tween = new iTween { kind = kind, local = kind == Kind.scale || args["islocal"] is true };
		tween.gameObject = target;
		tween.from = tween.Get();
		tween.to = new Vector3(Axis(args, "x", tween.from.x), Axis(args, "y", tween.from.y), Axis(args, "z", tween.from.z));
		if (kind == Kind.rotate) {
			// the shorter way round on each axis
			tween.to = tween.from + new Vector3(Turn(tween.from.x, tween.to.x), Turn(tween.from.y, tween.to.y), Turn(tween.from.z, tween.to.z));
		}
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
		tween.unscaled = args["ignoretimescale"] is true;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompleteparams = args["oncompleteparams"];
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
		if (tween.duration <= 0) {
			tween.Finish();
		} else {
			target.components.Add(tween);
		}
	}

	static float Axis(Hashtable args, string key, float value) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;

	static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

	void Update() {
		elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed >= duration) {
			Stop();
			Finish();
		} else {
			Set(from + (to - from) * Ease(elapsed / duration));
		}
	}

	float Ease(float t) {
		const float s = 1.70158f;
		switch (ease) {
		case EaseType.easeInBack:
			return t * t * ((s + 1) * t - s);
		case EaseType.easeOutBack:
			t -= 1;
			return t * t * ((s + 1) * t + s) + 1;
		default:
			return t;
		}
	}

	void Finish() {
		Set(to);
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete, oncompleteparams);
	}

	void Stop() {
		enabled = false;
		gameObject.components.Remove(this);
	}

	Vector3 Get() {
		switch (kind) {
		case Kind.scale:
			return transform.localScale;
		case Kind.move:
			return local ? transform.localPosition : transform.position;
		default:
			return transform.eulerAngles;
		}
	}

	void Set(Vector3 value) {
		switch (kind) {
		case Kind.scale:
			transform.localScale = value;
			break;
		case Kind.move:
			if (local) transform.localPosition = value;
			else transform.position = value;
			break;
		default:
			transform.eulerAngles = value;
			break;
		}
	}
}
