// Stand-in for the Unity engine: engine components (renderers, particles, camera, colliders, audio, animation, joints).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[NonSerialized] bool instanced;

		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material[] sharedMaterials = { new Material() };

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				sharedMaterials = new[] { value };
				instanced = false;
			}
		}

		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					sharedMaterials[0] = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
		public ParticleSystemRenderMode renderMode;
	}

	/// <summary>
	/// Play and Stop only set isPlaying: nothing is emitted over time from emissionRate and no
	/// particle dies, unlike Unity, so particleCount changes only through Emit, Clear and
	/// SetParticles.
	/// </summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float startSize;
		}

		public struct EmitParams
		{
			public Vector3 position;
		}

		readonly List<Particle> particles = new List<Particle>();

		public Color startColor = Color.white;
		public float duration = 5f, emissionRate = 10f, gravityModifier, startSpeed = 5f;
		public bool enableEmission = true;

		public bool isPlaying { get; private set; }
		public int particleCount { get { return particles.Count; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.isPlaying = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.isPlaying = false;
		}

		public void Clear()
		{
			foreach (ParticleSystem ps in Systems(true))
				ps.particles.Clear();
		}

		public void Emit(int count)
		{
			Emit(new EmitParams { position = transform.position }, count);
		}

		public void Emit(EmitParams emitParams, int count)
		{
			// Every particle gets startSize 1 whatever the system's settings, where Unity takes
			// the system's start size.
			for (int i = 0; i < count; i++)
				particles.Add(new Particle { position = emitParams.position, startSize = 1f });
		}

		public int GetParticles(Particle[] buffer)
		{
			int n = Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, n);
			return n;
		}

		public void SetParticles(Particle[] buffer, int size)
		{
			particles.Clear();
			particles.AddRange(buffer.Take(size));
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 1f;

		public static Camera[] allCameras
		{
			get { return World.FindComponents(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray(); }
		}

		public static Camera main
		{
			// Unity gives null when no enabled camera is tagged MainCamera; here the sort puts
			// tagged cameras first but falls back to any enabled camera.
			get { return allCameras.OrderBy(c => !c.CompareTag("MainCamera")).FirstOrDefault(); }
		}

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		/// <summary>
		/// The mapping treats each camera as orthographic and unrotated, using only position and
		/// orthographicSize, where Unity applies the full view and projection. Example:
		/// Screen.height 600 and orthographicSize 5 give 60 pixels per unit.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + d.y * PixelsPerUnit, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit, c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z + position.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				// The size is scaled by lossyScale but not rotated, so a rotated box keeps its
				// unrotated extents, unlike Unity's world-aligned bounds.
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] float startedAt = -1f;

		public AudioClip clip;
		public bool loop;
		public float pitch = 1f, volume = 1f;

		public bool isPlaying
		{
			// No sound is played; a clip of length 2 at pitch 0.5 counts as playing for 4 seconds
			// of Time.time after Play.
			get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length / Math.Abs(pitch)); }
		}

		public void Play()
		{
			startedAt = Time.time;
		}

		public void Stop()
		{
			startedAt = -1f;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] float startedAt = -1f;

		public AnimationClip clip = new AnimationClip();

		public bool isPlaying
		{
			get { return startedAt >= 0f && clip != null && Time.time - startedAt < clip.length; }
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			// Only the single clip field is known, where Unity plays any clip added to the
			// Animation by name.
			if (clip == null || clip.name != animation)
				return false;
			startedAt = Time.time;
			return true;
		}

		public void Stop()
		{
			startedAt = -1f;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state)
		{
			this.state = state;
		}

		public bool IsName(string name)
		{
			return state == name;
		}
	}

	// The controller's graph is art that no file holds: the scene or view that owns an Animator lists, as
	// "parameter>state" or "parameter=true>state", which state each trigger or bool value leads to.
	public class Animator : Behaviour
	{
		[NonSerialized] string state = "";

		public string[] transitions = new string[0];

		void Go(string parameter)
		{
			foreach (string t in transitions)
			{
				string[] parts = t.Split('>');
				if (parts.Length == 2 && parts[0].Trim() == parameter)
					state = parts[1].Trim();
			}
		}

		public void SetTrigger(string name)
		{
			Go(name);
		}

		public void SetBool(string name, bool value)
		{
			Go(name + "=" + value.ToString().ToLowerInvariant());
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// layerIndex is ignored and IsName compares the bare state name only.
			return new AnimatorStateInfo(state);
		}
	}

	public struct JointSpring
	{
		public float spring, targetPosition;
	}

	public class HingeJoint : Component
	{
		public JointSpring spring;
		public bool useSpring;
	}
}
