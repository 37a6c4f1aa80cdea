// Stand-in for Unity's JNI bridge: it calls the C# class of the same full name (the Java plugins' replacements) through reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_className;
		readonly Type m_type;
		readonly object m_instance;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				m_type = m_type ?? assembly.GetType(className);
			}
			if (m_type != null && !(this is AndroidJavaClass))
			{
				m_instance = Activator.CreateInstance(m_type, args);
			}
		}

		public void Call(string methodName, params object[] args)
		{
			invoke(m_instance, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)invoke(null, methodName, args);
		}

		object invoke(object target, string methodName, object[] args)
		{
			if (m_type == null)
			{
				throw new InvalidOperationException("java.lang.ClassNotFoundException: " + m_className);
			}
			try
			{
				return m_type.GetMethod(methodName, Type.GetTypeArray(args)).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>
		/// Releases nothing in this stub, while Unity's Dispose frees the Java object reference it
		/// holds.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Always 0 here, and no thread is attached; Unity attaches the calling thread to the Java
		/// VM.
		/// </summary>
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}
}
