// A stand-in for the Unity engine, not Unity: only the members that Quest1's scripts call, and the
// few that a host needs to play a scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The base of every engine object.</summary>
	public class Object
	{
		public string name;

		public static T Instantiate<T>(T original) where T : Object => (T)(Object)((GameObject)(Object)original).Copy();

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
	}

	/// <summary>An object of a scene: a name, components and a transform.</summary>
	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Bind(c);
			return c;
		}

		private void Bind(Component c)
		{
			var t = c as Transform;
			if (t != null)
			{
				if (transform != null)
				{
					components.Remove(transform);
					t.parent = transform.parent;
					transform.parent = null;
					foreach (var child in transform.children.ToArray())
						child.parent = t;
				}
				transform = t;
			}
			c.gameObject = this;
			components.Add(c);
		}

		internal GameObject Copy()
		{
			var copy = new GameObject(name) { activeSelf = activeSelf };
			foreach (var c in components)
				copy.Bind(c.Clone());
			foreach (var child in transform.children)
				child.gameObject.Copy().transform.parent = copy.transform;
			return copy;
		}

		public void SetActive(bool value) => activeSelf = value;

		public void SendMessage(string method)
		{
			foreach (var c in components.ToArray())
			{
				var m = c is MonoBehaviour ? c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (m != null)
					m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	/// <summary>A component that can be enabled.</summary>
	public class Behaviour : Component { }

	/// <summary>The base of every script.</summary>
	public class MonoBehaviour : Behaviour { }

	/// <summary>Place, scale and parent of an object; it turns about the z axis only.</summary>
	public class Transform : Component
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition, false);
		private Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale, false);
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var r = angle * Math.PI / 180;
			var d = position - point;
			var world = point + new Vector3((float)(d.x * Math.Cos(r) - d.y * Math.Sin(r)), (float)(d.x * Math.Sin(r) + d.y * Math.Cos(r)), d.z);
			localPosition = parent == null ? world : Scale(parent.lossyScale, world - parent.position, true);
			eulerAngles.z += angle;
		}

		private static Vector3 Scale(Vector3 s, Vector3 v, bool divide)
		{
			return divide ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
		}

		internal override Component Clone()
		{
			var t = (Transform)base.Clone();
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	/// <summary>The transform of a UI element.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	/// <summary>A point in the plane.</summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>A point or direction in space.</summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	/// <summary>A colour with alpha, each part from 0 to 1.</summary>
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
	}

	/// <summary>The player's saved settings, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => HasKey(key) ? values[key] : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void Save() { }
		public static void DeleteAll() => values.Clear();
	}

	/// <summary>The frame's time, set by the host before each frame.</summary>
	public static class Time
	{
		public static float deltaTime, timeScale = 1, timeSinceLevelLoad;
	}

	/// <summary>Random numbers.</summary>
	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>Plays an object's animations; keeps the last trigger for the host to read.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public string lastTrigger;

		public void SetTrigger(string name) => lastTrigger = name;
	}

	/// <summary>Scene loading: keeps the last scene asked for.</summary>
	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name) => loadedLevelName = name;
	}

	/// <summary>Loads the file path.* under Resources beside the program: a TextAsset gets its text.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object, new()
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0)
				return null;
			var asset = new T { name = path };
			var text = asset as TextAsset;
			if (text != null)
				text.text = File.ReadAllText(files[0]);
			return asset;
		}
	}

	/// <summary>A text file of the Resources folder.</summary>
	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>A 2D image.</summary>
	public class Sprite : Object { }

	/// <summary>A 3D shape.</summary>
	public class Mesh : Object { }

	/// <summary>How a surface is drawn.</summary>
	public class Material : Object { }

	/// <summary>Draws a sprite in a colour.</summary>
	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>Holds the mesh that an object draws.</summary>
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	/// <summary>Draws the object's mesh with a material.</summary>
	public class MeshRenderer : Component
	{
		public Material material;
	}
}
