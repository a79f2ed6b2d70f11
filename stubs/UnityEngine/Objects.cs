// Stand-in for the engine's objects and components, not the engine: only the members that the game's
// scripts call, and the few that the host needs to build a scene.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Tests only for a null reference. In Unity a destroyed object also tests false, but here
		/// it stays true.
		/// </summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
		/// <summary>
		/// Pure reference equality. Unity's == also reports a destroyed object as equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Casts to GameObject, so copying a component throws here, unlike Unity, which accepts any
		/// Object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Instantiate((GameObject)original, position, rotation);
		// The object leaves the scene at the end of the frame.
		public static void Destroy(Object obj) => Engine.destroys.Add((GameObject)obj);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Animation animation => (Animation)GetComponent(typeof(Animation));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public Camera camera => (Camera)GetComponent(typeof(Camera));

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.active && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Camera camera => gameObject.camera;
		public Renderer renderer => gameObject.renderer;
		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Ignores the parents' scale both ways, unlike Unity, whose world position includes
			// it.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set { if (value != Vector3.zero) rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up => rotation * Vector3.up;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform root => parent == null ? this : parent.root;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			if (axis == Vector3.zero || angle == 0)
				return;
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
	}

	// A box of the given size around its transform's position plus center, not turned with it.
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center, size = new Vector3(1, 1, 1);
		internal Vector3 min => transform.position + center - size * 0.5f;
		internal Vector3 max => transform.position + center + size * 0.5f;
	}

	public class CharacterController : Collider
	{
		// A downward move stops on top of the ground: an enabled solid collider that is no character.
		public void Move(Vector3 motion)
		{
			// Only a downward move is checked, against ground below. Sideways motion passes
			// through every collider, unlike Unity's controller, which collides and slides.
			var position = transform.position + motion;
			if (motion.y < 0)
				foreach (var ground in Engine.Colliders())
					if (!ground.isTrigger && !(ground is CharacterController) && ground.max.y <= min.y + 0.001f
						&& ground.min.x < max.x && min.x < ground.max.x && ground.min.z < max.z && min.z < ground.max.z)
						position.y = Math.Max(position.y, ground.max.y - center.y + size.y / 2);
			transform.position = position;
		}
	}

	public class Renderer : Component
	{
		Material own;
		public Material material => own ??= new Material();
	}

	public class Material : Object
	{
		public Texture2D mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
	}

	public class Texture2D : Object { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public class Camera : Component
	{
		public float[] layerCullDistances = new float[32];
		public static Camera main => GameObject.FindWithTag("MainCamera")?.camera;

		// A perspective ray with a vertical field of view of 60 degrees.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = MathF.Tan(MathF.PI / 6), aspect = (float)Screen.width / Screen.height;
			var look = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * look);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		/// <summary>
		/// Prints the clip's name instead of playing it, and ignores the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound " + clip.name);
	}

	public class AnimationEvent
	{
		public float time, floatParameter;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class AnimationState
	{
		public float speed = 1, time;
		internal AnimationClip clip;
		internal bool playing;
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		// The clip that plays, or played last.
		public AnimationClip clip;

		public AnimationState this[string name] => states[name];

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			states[newName] = new AnimationState { clip = clip };
		}

		// Plays the clip from its start unless it already plays; the fade is not drawn.
		public void CrossFade(string animation, float fadeLength)
		{
			var state = states[animation];
			if (state == current && state.playing)
				return;
			current = state;
			clip = state.clip;
			state.time = 0;
			state.playing = true;
		}

		internal void Advance()
		{
			if (current == null || !current.playing)
				return;
			float from = current.time;
			current.time += Time.deltaTime * current.speed;
			foreach (var e in current.clip.events)
				if (e.time >= from && e.time < current.time)
					Engine.SendAll(gameObject, e.functionName, e.floatParameter);
			current.playing = current.time < current.clip.length;
		}

		internal override Component Clone()
		{
			var copy = (Animation)base.Clone();
			copy.states = new Dictionary<string, AnimationState>();
			foreach (var (name, state) in states)
				copy.states[name] = new AnimationState { clip = state.clip, speed = state.speed };
			return copy;
		}
	}
}
