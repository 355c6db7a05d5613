// Stand-in for the Unity engine, not the engine: objects, components, behaviours and transforms,
// with only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) => Engine.Destroy(obj);
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the target from being destroyed when a new
		/// scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();

		internal virtual void Kill() => destroyed = true;

		/// <summary>A deep copy of the object's tree; references inside the original point at the copy's counterparts.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (f.IsDefined(typeof(NonSerializedAttribute)))
								continue;
							var v = f.GetValue(from);
							if (v is Object o && map.TryGetValue(o, out var counterpart))
								v = counterpart;
							else if (v is UnityEvent e)
								v = e.Copy();
							f.SetValue(pair.Value, v);
						}
			Engine.Sync(copy);
			return (T)map[original];
		}

		static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(from.name) { active = from.active };
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localScale = from.transform.localScale;
			go.transform.rotation = from.transform.rotation;
			((RectTransform)go.transform).sizeDelta = ((RectTransform)from.transform).sizeDelta;
			foreach (var c in from.components.Skip(1))
				map[c] = go.Add((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (var child in from.transform.children)
				Copy(child.gameObject, go.transform, map);
			return go;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			// Every GameObject here gets a RectTransform, which Copy relies on when it casts; in
			// Unity a new GameObject gets a plain Transform.
			transform = Add(new RectTransform());
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene);

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Sync(this);
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = Add(new T());
			Engine.Sync(this);
			return c;
		}

		internal T Add<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.behaviours.Add(b);
			return c;
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (var c in components)
				c.Kill();
			foreach (var child in transform.children.ToArray())
				child.gameObject.Kill();
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				isEnabled = value;
				Engine.Sync(gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, isOn, started;

		public static void print(object message) => Debug.Log(message);
		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopAllCoroutines(this);

		internal override void Kill()
		{
			base.Kill();
			Engine.Forget(this);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int dueFrame;
		internal float dueTime;
		internal bool stopped;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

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
		public void SetParent(Transform p) => parent = p;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		/// <summary>Parents move their children; their scale and rotation are left out.</summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		internal Vector3 Scaled(Vector3 v)
		{
			for (var t = this; t != null; t = t.parent)
				v = new Vector3(v.x * t.localScale.x, v.y * t.localScale.y, v.z * t.localScale.z);
			return v;
		}

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
