using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Callback receiving an integer id.
/// </summary>
public delegate void AnimateEventHandler(int id);
public delegate void AnimateInvokeHandler(int id, object param);
//
// Summary:
//     Animation2DEventHandler(Animation2D.Animation2D source)
public delegate void Animation2DEventHandler(Animation2D source);
//
// Summary:
//     Flags which define way how Animation2D import images these are set on inspector.
//
//     Animation2DImportSettings.Simple:
//       Imports animation using each object size has each other - does not overlap animations
//       Use global local space from animation
//       If there is found atlas on material it will be cut
//
//     Animation2DImportSettings.UseLocalTransfromation:
//       Imports animation using each own local postion and size - animations are overlaping
//       Imports animation using global local space from animation
//       If there is found atlas on material it will be cut
public enum Animation2DImportSettings : int {
	//
	// Summary:
	//     Simple animation images.
	Simple = 0,
	//
	// Summary:
	//     Use local transformations.
	UseLocalTransfromation = 1,
}
/// <summary>
/// Values are bit flags, except EVENT_ONCE which is zero and so means no other flag is set.
/// </summary>
[Flags]
public enum AnimationFlags : int {
	//
	// Summary:
	//     When animation reached end and there is no more frames animation will be just
	//     stopped
	EVENT_ONCE = 0,
	//
	// Summary:
	//     When animation reached end it will start from 0.
	EVENT_LOOP = 1,
	//
	// Summary:
	//     When animation stopped it will be hidden
	EVENT_HIDE_AFTER_STOPPED = 2,
	//
	// Summary:
	//     When animation is playing and there is attaced sound it will be played from start
	//     and wont stop when animation will stop.
	EVENT_DONT_STOP_WAV = 4,
	//
	// Summary:
	//     When animation will end it will start to play in reverse order.
	EVENT_PING_PONG = 8,
	//
	// Summary:
	//     When animation is called by play() it will start from animation start
	EVENT_REWIND = 16,
	//
	// Summary:
	//     When animation is called without event order will be reversed.
	EVENT_REVERSE = 4096,
}
//
// Summary:
//     Animation type is used to indetificate which type of animation is used which type
//     of animation is created these are set on inspector.
//
//     AnimationType.Normal:
//       Simple animation where is processed whole texture which should be used on object
//       via Material component.
//
//     Supprted animations are:
//       EVENT_ONCE and EVENT_LOOP only
//
//     AnimationType.Atlas:
//       Complex anmiation which support atlases. All material textures are cutted from
//       first material on object as atlas.
//
//       Frame flags can be setuped on anmiation.
//
//     Supported animations are:
//       EVENT_REVERSE, EVENT_HIDE_AFTER_STOPPED and EVENT_DONT_STOP_WAV
public enum AnimationType : uint {
	//
	// Summary:
	//     Normal type of animation
	Normal = 0u,
	//
	// Summary:
	//     Atlas animation
	Atlas = 1u,
}
//
// Summary:
//     Clone mode is used to speed up work for cloning is used on inspector animations
//     can be each cloned seperately or cloned clones can share material from original
//     animation.
//
//     Cloning mode is used also when creating animation using AddAnimation().
//
//     CloneMode.Default:
//       Every clone will create its own anmiation.
//
//     CloneMode.TheSameMaterial:
//       Every clone material of this clone will be the same as is original created animation.
//       This method is used when there is creating many animations in game. Material animtions
//       are processed only once.
//
public enum CloneMode : uint {
	//
	// Summary:
	//     Every clone has its own material (time consleaming process)
	Default = 0u,
	//
	// Summary:
	//     Clones uses the same material.
	TheSameMaterial = 1u,
}
/// <summary>
/// Values are consecutive integers from 0, so reordering entries changes the stored meaning of
/// saved values.
/// </summary>
public enum Ease : int {
	Linear = 0,
	EaseInQuad = 1,
	EaseOutQuad = 2,
	EaseInOutQuad = 3,
	EaseOutInQuad = 4,
	EaseInCubic = 5,
	EaseOutCubic = 6,
	EaseInOutCubic = 7,
	EaseOutInCubic = 8,
	EaseInQuart = 9,
	EaseOutQuart = 10,
	EaseInOutQuart = 11,
	EaseOutInQuart = 12,
	EaseInQuint = 13,
	EaseOutQuint = 14,
	EaseInOutQuint = 15,
	EaseOutInQuint = 16,
	EaseInSine = 17,
	EaseOutSine = 18,
	EaseInOutSine = 19,
	EaseOutInSine = 20,
	EaseInExpo = 21,
	EaseOutExpo = 22,
	EaseInOutExpo = 23,
	EaseOutInExpo = 24,
	EaseInCirc = 25,
	EaseOutCirc = 26,
	EaseInOutCirc = 27,
	EaseOutInCirc = 28,
	EaseInElastic = 29,
	EaseOutElastic = 30,
	EaseInOutElastic = 31,
	EaseOutInElastic = 32,
	EaseInBack = 33,
	EaseOutBack = 34,
	EaseInOutBack = 35,
	EaseOutInBack = 36,
	EaseInBounce = 37,
	EaseOutBounce = 38,
	EaseInOutBounce = 39,
	EaseOutInBounce = 40
}
/// <summary>
/// This attribute sits on the delegate that follows.
/// </summary>
[AddComponentMenu("Animation2D/Animate")]
public delegate float EaseFloat(float time, float valueStart, float valueEnd, float duration);
public delegate UnityEngine.Vector3 EaseVector3(float time, UnityEngine.Vector3 valueStart, UnityEngine.Vector3 valueEnd, float duration);

/// <summary>
/// Disabled is -1 so it sits outside the active range starting at Idle = 0.
/// </summary>
[Serializable]
public enum FingerState {
	Disabled = -1,
	Idle = 0,
	FingerDown = 1,
	Ended = 2,
	FingerMove = 3
}
//
// Summary:
//     Atlas animation flags.
[Flags]
public enum FrameFlags : int {
	//
	// Summary:
	//     Internal use.
	WindingCCW = 1,
	//
	// Summary:
	//     Internal use.
	WindingCW = 2,
}
public delegate void MultiTouchDelegate(ObserverMultiTouch touch);
public delegate void MultiTouchDispatchDelegate();
/// <summary>
/// Signature of the TouchDown and TouchUp handlers that menu subscribes to.
/// </summary>
public delegate void ObserverColliderTouchEventHandler(ObserverTouch touch);
//
// Summary:
//     Progress bar flags are flags used with Animate class flags defines how progress
//     bar will increment. Horizonal use std horizontal scale Vertical use std vertical
//     scale Increment means bar will be incremented in game loop.
//
//     ProgressBarFlags.Horizontal:
//       ProgressBar will increment horizonatally. This flag is used on inspector of animation
//       preset with R_PROGRESS_EVENT event.
//     
//     ProgressBarFlags.Vertical:
//       ProgressBar will increment vertically. This flag is used on inspector of animation
//       preset with R_PROGRESS_EVENT event.
//     
//     ProgressBarFlags.Increment:
//       ProgressBar will be incremented using fprog event from frame.
//     
[Flags]
public enum ProgressBarFlags : int {
	//
	// Summary:
	//     Horizontal progress bar.
	Horizontal = 1,
	//
	// Summary:
	//     Ve rtical progress bar.
	Vertical = 2,
	//
	// Summary:
	//     Progress increment using fprog - fprog can be negative or positive.
	Increment = 4,
}
//
// Summary:
//     Tween Types are used to tell TWEEN what type of animation custom mode to use.
public enum TweenType {
	//
	// Summary:
	//     Use position tweening
	TweenPosition = 0,
	//
	// Summary:
	//     Use rotation tweening
	TweenRotation = 1,
	//
	// Summary:
	//     use alpha tweening
	TweenAlpha = 2,
}
//
// Summary:
//     Internal use only
public enum WindingMode : int {
	//
	// Summary:
	//     Internal use
	CCW = 0,
	//
	// Summary:
	//     Internal use
	CW = 1,
}
//
// Summary:
//     Interface for object hit-test method
public interface IDragObserverHitTest {
	//
	// Summary:
	//     HitTest() is used to provide up to date information about hit test of above colliders
	ObserverCollider HitTest(ref UnityEngine.Vector3 position);
}
