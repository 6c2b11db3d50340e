// A plain stand-in for the Unity engine's components that the scripts set: they hold the values that a
// renderer, a sound card or a navigation mesh would use. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();
		static readonly List<string> properties = new List<string>();

		/// <summary>The host loads a shader by making it.</summary>
		public Shader(string name)
		{
			this.name = name;
			loaded[name] = this;
		}

		/// <summary>A shader that the host has loaded, else null.</summary>
		public static Shader Find(string name) => loaded.GetValueOrDefault(name);

		public static int PropertyToID(string name)
		{
			if (!properties.Contains(name)) properties.Add(name);
			return properties.IndexOf(name);
		}

		internal static string PropertyName(int id) => properties[id];
	}

	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		public Material(Shader shader) { }

		public void SetFloat(int id, float value) => floats[id] = value;
		public float GetFloat(int id) => floats.GetValueOrDefault(id);
		public override string ToString() => name + "{" + string.Join(", ", floats.Select(f => Shader.PropertyName(f.Key) + "=" + f.Value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture))) + "}";
	}

	public class Light : Behaviour
	{
		public float range = 10, intensity = 1, spotAngle = 30;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float pitch = 1, panStereo;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>How many one-shot sounds it has played, so that the host can show them.</summary>
		public int oneShots { get; private set; }

		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => oneShots++;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>Every trigger set so far; nothing consumes them.</summary>
		public readonly SortedSet<string> triggers = new SortedSet<string>();

		public void SetTrigger(string name) => triggers.Add(name);
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public Vector3 destination { get; private set; }
		public bool hasPath { get; private set; }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return hasPath = true;
		}

		// Each frame, straight toward the destination in x and z, ending on it, or stoppingDistance short.
		void Update()
		{
			if (!hasPath) return;
			var at = transform.position;
			var way = new Vector3(destination.x - at.x, 0, destination.z - at.z);
			float step = System.MathF.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
			if (step > 0) transform.position = at + way.normalized * step;
		}
	}
}
