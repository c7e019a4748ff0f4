// Plain stand-in for the Unity engine's API (no rendering, no sound), written for this project: orthographic Camera, AudioSource/AudioClip that only keep time, placeholder textures.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 3.84f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get {
				Camera first = null;
				foreach (Camera c in allCameras) {
					if (c.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				// With no camera tagged MainCamera this falls back to the first enabled one; Unity
				// gives null there.
				return first;
			}
		}

		public static Camera[] allCameras
		{
			get {
				var list = new List<Camera>();
				foreach (Camera c in Host.Live<Camera>()) if (c.isEnabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		public float aspect { get { return rect.height == 0f ? 1f : Screen.width * rect.width / (Screen.height * rect.height); } }

		public void ResetAspect() { }
		/// <summary>
		/// Draws nothing; Unity renders the camera's view here.
		/// </summary>
		public void Render() { }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3((v.x * rect.width + rect.x) * Screen.width, (v.y * rect.height + rect.y) * Screen.height, v.z);
		}
	}

	public sealed class AudioClip : Object
	{
		internal float seconds = 1f;
		public float length { get { return seconds; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, seconds = frequency > 0 ? (float)lengthSamples / frequency : 1f };
		}
	}

	// No sound: a source counts as playing until Stop, or for its clip's length (real time, like audio).
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1f;
		public float volume = 1f;
		bool playing;
		double startedAt;

		public bool isPlaying
		{
			get {
				if (playing && (clip == null || (!loop && Host.realtime - startedAt >= clip.length / Math.Max(Math.Abs(pitch), 0.01f)))) playing = false;
				return playing;
			}
		}

		public void Play()
		{
			playing = clip != null;
			startedAt = Host.realtime;
		}

		public void Stop() { playing = false; }

		// The last one-shot clip, for the host to tell which sound was played.
		internal static AudioClip lastOneShot;

		/// <summary>
		/// Only remembers the clip, ignoring position and volume, where Unity plays the clip from a
		/// temporary source at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { lastOneShot = clip; }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { playing = false; }
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

		public void Apply() { }
		/// <summary>
		/// Copies no pixels, unlike Unity, which reads them from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public sealed class RenderTexture : Texture
	{
		public bool isPowerOfTwo;
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) { }
	}

	public sealed class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
