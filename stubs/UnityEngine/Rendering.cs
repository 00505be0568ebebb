// Stand-in for Unity's cameras, renderers, audio, animation, particles and canvas state: plain
// holders that keep what they are asked (a colour, a played clip or state, emitted particles) so
// that a run or a test can read it. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>Whether fog was on while this camera last rendered.</summary>
		public bool fogWhenRendered { get; private set; }

		public static Camera main
		{
			get { return Engine.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.tag == "MainCamera"); }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Orthographic: the screen maps onto a 2*size high view; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = orthographicSize * aspect;
			var local = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public void Render() { fogWhenRendered = RenderSettings.fog; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>Art is missing: a sprite is a blank placeholder with a name and a size.</summary>
	public class Sprite : Object
	{
		public Bounds bounds { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { name = texture.name, bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)) };
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
	}

	public class LightmapData
	{
		public Texture2D lightmapLight;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;

		/// <summary>Every clip played, in order.</summary>
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		private readonly string state;

		internal AnimatorStateInfo(string state) { this.state = state; }

		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] private string state = string.Empty;

		public void Play(string stateName) { state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
	}

	public class ParticleSystem : Component
	{
		public struct EmitParams
		{
			public Vector3 position;
			public Vector3 velocity;
			public float startSize;
			public float startLifetime;
			public float rotation;
		}

		public bool isPlaying { get; private set; }

		/// <summary>How many particles were emitted, and where the last one was.</summary>
		[NonSerialized] public int particleCount;
		[NonSerialized] public Vector3 lastPosition;

		public void Emit(EmitParams emitParams, int count)
		{
			particleCount += count;
			lastPosition = emitParams.position;
		}
	}

	public class CanvasRenderer : Component
	{
		private float alpha = 1f;

		public void SetAlpha(float value) { alpha = value; }
		public float GetAlpha() { return alpha; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class Collider2D : Behaviour
	{
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}
}
