// Stands in for the Unity engine: the members that the scripts call, and Engine, the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;
		internal static List<Component> components_made = new List<Component>();

		public static implicit operator bool(Object o){ return o != null && !o.destroyed; }

		/// <summary>
		/// Only a GameObject can be copied here, and each component gets a shallow copy; Unity's
		/// Instantiate also takes a component and copies its object's whole hierarchy.
		/// </summary>
		public static Object Instantiate(Object original){
			GameObject source = (GameObject)original;
			GameObject copy = (GameObject)source.MemberwiseClone();
			copy.components = new List<Component>();
			foreach(Component component in source.components){
				copy.Add((Component)component.MemberwiseClone());
			}
			return copy;
		}

		/// <summary>
		/// The rotation is ignored, unlike Unity, which applies it to the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// Marks the object destroyed at once, so it tests false right away; Unity delays the
		/// destruction to the end of the current frame.
		/// </summary>
		public static void Destroy(Object o){
			o.destroyed = true;
			if(o is GameObject){
				foreach(Component component in ((GameObject)o).components){
					component.destroyed = true;
				}
			}
		}

		/// <summary>
		/// Searches components only and includes inactive ones, in creation order, unlike Unity,
		/// which skips inactive objects and promises no order.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach(Component component in components_made){
				if(component && component is T){
					found.Add(component as T);
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(){ Add(new Transform()); }

		internal void Add(Component component){
			component.gameObject = this;
			components.Add(component);
			components_made.Add(component);
			if(component is Transform){
				transform = (Transform)component;
			}
			// Awake waits for the next Engine.Frame, unlike Unity, which calls it inside
			// AddComponent.
			if(component is MonoBehaviour){
				Engine.fresh.Add((MonoBehaviour)component);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component component in components){
				if(component is T){
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing, unlike Unity, which turns the object on or off.
		/// </summary>
		public void SetActive(bool value){}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine){ Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
		public Vector3 forward;

		public void LookAt(Vector3 target){ forward = (target - position) / Vector3.Distance(target, position); }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material {
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string color_name, Color color){ colors[color_name] = color; }
	}

	public class ParticleEmitter : Component {
		public int emitted;
		public void Emit(){ emitted++; }
	}

	public class AudioSource : Component {
		public List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip){ played.Add(clip); }
	}

	public class AudioClip : Object {}

	public class Texture : Object {}

	public class TextMesh : Component {
		public string text;
		public Color color;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b){ return Vector3.Distance(new Vector3(a.x, a.y, 0.0f), new Vector3(b.x, b.y, 0.0f)); }
		public static implicit operator Vector2(Vector3 v){ return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d){ return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static float Distance(Vector3 a, Vector3 b){ Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float max_distance){
			float distance = Distance(current, target);
			if(distance <= max_distance){
				return target;
			}
			return current + (target - current) * (max_distance / distance);
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color red = new Color(1.0f, 0.0f, 0.0f);
		public static Color grey = new Color(0.5f, 0.5f, 0.5f);
		public Color(float r, float g, float b) : this(r, g, b, 1.0f) {}
		public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max){ return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max){ return random.Next(min, max); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public static class Engine {
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		static List<MonoBehaviour> live = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static float now;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float due;
		}

		public static void Frame(float delta_time){
			Time.deltaTime = delta_time;
			now += delta_time;
			MonoBehaviour[] arrived = fresh.ToArray();
			fresh.Clear();
			foreach(MonoBehaviour script in arrived){
				Call(script, "Awake");
				Call(script, "OnEnable");
			}
			foreach(MonoBehaviour script in arrived){
				Call(script, "Start");
			}
			live.AddRange(arrived);
			foreach(MonoBehaviour script in live.ToArray()){
				Call(script, "Update");
			}
			foreach(Routine routine in routines.ToArray()){
				if(routine.due < now){
					Resume(routine);
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body){
			Routine routine = new Routine();
			routine.owner = owner;
			routine.body = body;
			routines.Add(routine);
			Resume(routine);
		}

		// A routine resumes in the first frame after its due time.
		static void Resume(Routine routine){
			if(!routine.owner || !routine.body.MoveNext()){
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.due = wait == null ? now : now + wait.seconds;
		}

		static void Call(MonoBehaviour script, string method_name){
			MethodInfo method = script.GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(script && method != null){
				method.Invoke(script, null);
			}
		}
	}
}
