// Stand-in for Unity's player loop: simulated time, frames, messages by name, coroutines, Invoke timers and destroys.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class StandIn
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<float, Action>> s_invokes = new List<KeyValuePair<float, Action>>();
		internal static readonly List<Object> s_destroyed = new List<Object>();
		static List<Action> s_later = new List<Action>();

		/// <summary>
		/// Runs the action at the start of the next frame, as an SDK's answer reaches the scripts.
		/// </summary>
		public static void Later(Action action)
		{
			s_later.Add(action);
		}

		public static void Frame(float deltaTime = 1f / 30f)
		{
			// Time advances by exactly the given step rather than by measured real time, as it
			// does in Unity. At the default step, 30 frames make one simulated second.
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			List<Action> later = s_later;
			s_later = new List<Action>();
			foreach (Action action in later)
			{
				action();
			}

			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject obj in s_objects.ToArray())
			{
				if (obj.activeInHierarchy)
				{
					foreach (Component c in obj.m_components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.enabled && mb.m_awoken)
						{
							live.Add(mb);
						}
					}
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.m_started)
				{
					mb.m_started = true;
					Send(mb, "Start", new object[0]);
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (mb.gameObject.activeInHierarchy)
				{
					Send(mb, "Update", new object[0]);
				}
			}

			bool downloading = false;
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (coroutine.ownerGone)
				{
					coroutine.m_done = true;
				}
				else if (!coroutine.m_done && !coroutine.waiting)
				{
					coroutine.step();
				}
				downloading |= !coroutine.m_done && coroutine.downloading;
			}
			s_coroutines.RemoveAll(delegate(Coroutine c) { return c.m_done; });

			foreach (KeyValuePair<float, Action> invoke in s_invokes.ToArray())
			{
				if (invoke.Key <= Time.time)
				{
					s_invokes.Remove(invoke);
					invoke.Value();
				}
			}

			Object[] destroyed = s_destroyed.ToArray();
			s_destroyed.Clear();
			foreach (Object obj in destroyed)
			{
				destroy(obj);
			}

			if (downloading)
			{
				// A real download is awaited: give it real time.
				Thread.Sleep(2);
			}
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (float t = 0; t < seconds; t += deltaTime)
			{
				Frame(deltaTime);
			}
		}

		public static void Quit()
		{
			foreach (GameObject obj in s_objects.ToArray())
			{
				foreach (Component c in obj.m_components.ToArray())
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken)
					{
						Send(c, "OnApplicationQuit", new object[0]);
					}
				}
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// A new, empty scene at time 0 with a reachable network.
		/// </summary>
		public static void Reset()
		{
			s_objects.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyed.Clear();
			s_later.Clear();
			Time.time = 0;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Send(mb, "Awake", new object[0]);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy)
			{
				Send(mb, "OnEnable", new object[0]);
			}
		}

		internal static void Activate(GameObject obj, bool active)
		{
			foreach (Component c in obj.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
				{
					continue;
				}
				if (active)
				{
					Enable(mb);
					continue;
				}
				// Deactivating an object stops its behaviours' coroutines, as in Unity.
				foreach (Coroutine coroutine in s_coroutines)
				{
					coroutine.m_done |= coroutine.m_owner == mb;
				}
				if (mb.m_awoken && mb.enabled)
				{
					Send(mb, "OnDisable", new object[0]);
				}
			}
			foreach (Transform child in obj.transform.m_children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Activate(child.gameObject, active);
				}
			}
		}

		/// <summary>
		/// Calls the most derived method of that name, public or not, as Unity's messages do; an
		/// exception is logged, as Unity logs it, and no receiver is no error.
		/// </summary>
		internal static void Send(Component target, string methodName, object[] args)
		{
			for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == methodName && (count == args.Length || count == 0))
					{
						try
						{
							m.Invoke(target, count == 0 ? null : args);
						}
						catch (TargetInvocationException e)
						{
							Debug.Log(e.InnerException);
						}
						return;
					}
				}
			}
		}

		static void destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				// Only OnDestroy is sent here; Unity first sends OnDisable to a behaviour that was
				// enabled and active.
				if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken)
				{
					Send(c, "OnDestroy", new object[0]);
				}
				c.gameObject.m_components.Remove(c);
				return;
			}
			if (go.m_destroyed)
			{
				return;
			}
			go.m_destroyed = true;
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				destroy(child.gameObject);
			}
			// As with a lone component, OnDisable is not sent before OnDestroy, which Unity does
			// for enabled behaviours on an active object.
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken)
				{
					Send(c, "OnDestroy", new object[0]);
				}
			}
			go.transform.parent = null;
			s_objects.Remove(go);
		}
	}
}
