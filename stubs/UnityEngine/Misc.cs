// Plain stand-in for the Unity engine's API (no rendering, no sound), written for this project: Time, yield instructions, attributes, enums and UnityException.
using System;
using System.Collections;

namespace UnityEngine
{
	public static class Time
	{
		// During FixedUpdate (and the physics step after it) deltaTime and time are the fixed step's, as in Unity.
		public static float deltaTime { get { return Host.inFixed ? fixedDeltaTime : Host.deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return (float)(Host.inFixed ? Host.fixedTime : Host.time); } }
		public static float realtimeSinceStartup { get { return (float)Host.realtime; } }
		public static float timeScale { get; set; } = 1f;
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int lastFrame;
		internal double waitUntil;
		internal Coroutine waitFor;
		internal AsyncOperation waitOp;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal AsyncOperation() { }
		public bool isDone { get { return done; } }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum KeyCode { Escape = 27 }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { LandscapeLeft, AutoRotation }

	public enum SystemLanguage { Chinese, English }

	/// <summary>
	/// Only Self exists here, with the value 0; Unity's Space also has World and gives Self the
	/// value 1.
	/// </summary>
	public enum Space { Self }

	/// <summary>
	/// Unity also has RequireReceiver, as 0, and gives DontRequireReceiver the value 1.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver }

	public enum TextureFormat { RGB24 = 3 }
}
