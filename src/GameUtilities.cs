/*
 * Two helpers: one writes bytes to a file in the persistent data folder, replacing any file of
 * that name, and one encodes text as UTF-8. DebugUtility forwards to Unity's log.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class GameUtilities
{
	private static GameUtilities m_globalRef = null;

	public static GameUtilities SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new GameUtilities();
		}
		return m_globalRef;
	}

	public void SaveToFile(string fileName, byte[] data)
	{
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), data);
	}

	public byte[] GetUTF8EncodedBytes(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}
}

public static class DebugUtility
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
