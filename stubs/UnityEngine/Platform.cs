// Stand-in for Unity's platform services: Application, Screen, PlayerPrefs, Debug and the physics and collider components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public static class Application
	{
		/// <summary>
		/// Always Android, whatever machine runs this; Unity reports the platform the player is
		/// actually running on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		/// <summary>
		/// Reachable unless a run sets it, as a device's network does.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields here, while Unity's Screen.width and height are
		/// read-only and report the real display.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept in a file under persistentDataPath, so values last across launches.
	/// </summary>
	public static class PlayerPrefs
	{
		static string s_file;
		static Dictionary<string, string> s_values;

		static Dictionary<string, string> values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (file != s_file)
				{
					s_file = file;
					s_values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Every change is written to the file at once, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(values));
		}
	}

	public sealed class Rigidbody2D : Component
	{
		/// <summary>
		/// Every force it got, in order; nothing simulates them.
		/// </summary>
		public readonly List<Vector2> forces = new List<Vector2>();

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			forces.Add(force);
		}
	}

	public sealed class BoxCollider : Behaviour
	{
	}
}
