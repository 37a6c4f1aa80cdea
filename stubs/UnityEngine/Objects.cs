// Stand-in for Unity's engine objects: GameObject, components, MonoBehaviour and Transform, with Unity's lifecycle order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static void Destroy(Object obj)
		{
			StandIn.s_destroyed.Add(obj);
		}

		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_destroyed;
		bool m_active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_gameObject = this;
			m_components.Add(transform);
			StandIn.s_objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool activeInHierarchy
		{
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			m_active = value;
			if (wasActive != activeInHierarchy)
			{
				StandIn.Activate(this, value);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.m_gameObject = this;
			m_components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour)
			{
				StandIn.Enable((MonoBehaviour)(object)component);
			}
			return component;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			collect(found, includeInactive);
			return found.ToArray();
		}

		void collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in m_components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in transform.m_children)
			{
				child.gameObject.collect(found, includeInactive);
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>
		/// A missing receiver passes silently here, while Unity's default options log an error when
		/// no component has the method.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					StandIn.Send(c, methodName, value == null ? new object[0] : new object[] { value });
				}
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject obj in StandIn.s_objects)
			{
				if (obj.name == name && obj.activeInHierarchy)
				{
					return obj;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject == null ? null : m_gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it sends neither OnEnable nor OnDisable, which
		/// Unity's enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		/// <summary>
		/// Unity refuses to start a coroutine on an inactive object and logs an error, but this
		/// stub starts it anyway. The coroutine then waits until its object is active again.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			StandIn.s_coroutines.Add(coroutine);
			coroutine.step();
			return coroutine;
		}

		public void Invoke(string methodName, float time)
		{
			StandIn.s_invokes.Add(new KeyValuePair<float, Action>(Time.time + time, delegate
			{
				if (m_gameObject != null && !m_gameObject.m_destroyed)
				{
					StandIn.Send(this, methodName, new object[0]);
				}
			}));
		}
	}

	public sealed class Transform : Component
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
				}
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found.m_children.Find(delegate(Transform t) { return t.gameObject.name == part; });
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_owner;
		readonly Stack<IEnumerator> m_routines = new Stack<IEnumerator>();
		float m_resumeAt;
		WWW m_www;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routines.Push(routine);
		}

		internal bool ownerGone
		{
			get { return m_owner.gameObject == null || m_owner.gameObject.m_destroyed; }
		}

		internal bool waiting
		{
			get { return !m_owner.gameObject.activeInHierarchy || Time.time < m_resumeAt || downloading; }
		}

		internal bool downloading
		{
			get { return m_www != null && !m_www.isDone; }
		}

		internal void step()
		{
			m_www = null;
			while (m_routines.Count > 0)
			{
				IEnumerator routine = m_routines.Peek();
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					// As Unity does: the exception is logged and ends this coroutine only.
					Debug.Log(e);
					break;
				}
				if (!more)
				{
					m_routines.Pop();
					continue;
				}
				object current = routine.Current;
				if (current is IEnumerator)
				{
					m_routines.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
				{
					m_resumeAt = Time.time + ((WaitForSeconds)current).m_seconds;
				}
				m_www = current as WWW;
				return;
			}
			m_done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
