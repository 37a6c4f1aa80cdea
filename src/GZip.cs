/*
 * Compression and decompression of strings are handed to static methods of an Android Java class
 * through JNI. InitializeAndroidGZip must run first, because it sets the shared static class
 * handle that both calls use; before that, they throw NullReferenceException.
 */
using System.IO.Compression;
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class GZip : IDisposable
{
	static AndroidJavaClass m_pluginGZAndroidJavaClass;
	
	[DllImport ("__Internal",EntryPoint="_Compress")]
	static extern string _Compress(string raw);

	[DllImport ("__Internal",EntryPoint="_DecompressBase64")]
	static extern string _DecompressBase64(string gzip);

    public static void InitializeAndroidGZip()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // JNI calls need the current thread attached to the Java VM.
        AndroidJNI.AttachCurrentThread();
        m_pluginGZAndroidJavaClass = new AndroidJavaClass("com.ZaldaLia.cipher.GZPluginAndroid");
    }


    public static string Compress(string raw)
	{
		return m_pluginGZAndroidJavaClass.CallStatic<string>("GZcompress", raw);
	}

	public static string DecompressBase64(string gzip)
	{
		return m_pluginGZAndroidJavaClass.CallStatic<string>("GZdecompress", gzip);
	}

    /// <summary>
    /// The class holds no instance state, so there is nothing to release.
    /// </summary>
    public void Dispose()
    {
    }
}
