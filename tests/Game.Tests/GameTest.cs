using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh: its own PERSISTENT_DATA_PATH, an empty scene, the game's
/// singletons gone, a phone-shaped screen, the log captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	readonly StringWriter m_log = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", m_dataPath);
		Environment.SetEnvironmentVariable("GAME_SERVER_DATA", null);
		Console.SetOut(m_log);
		Screen.width = 1920;
		Screen.height = 1080;
		Restart();
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
		HttpClient.DefaultProxy = new WebProxy();
	}

	protected string Log
	{
		get { return m_log.ToString(); }
	}

	/// <summary>
	/// As a new launch on the same device: saved files stay, everything in memory goes.
	/// </summary>
	protected static void Restart()
	{
		StandIn.Reset();
		foreach (Type type in typeof(GameConfigManager).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsInitOnly && !field.IsLiteral && field.FieldType == type && !type.IsGenericTypeDefinition)
				{
					field.SetValue(null, null);
				}
			}
		}
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			StandIn.Frame();
		}
	}

	/// <summary>
	/// Steps frames until the condition holds, for at most ten real seconds.
	/// </summary>
	protected static void FramesUntil(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition() && watch.Elapsed.TotalSeconds < 10)
		{
			StandIn.Frame();
		}
		Assert.True(condition());
	}

	protected void WriteServerData(string json)
	{
		Directory.CreateDirectory(m_dataPath);
		string path = Path.Combine(m_dataPath, "server.json");
		File.WriteAllText(path, json);
		Environment.SetEnvironmentVariable("GAME_SERVER_DATA", path);
	}

	protected static T ScreenOf<T>(MenuManager.MenuStates state) where T : Component
	{
		return GameScene.m_uiRoot.transform.Find(state.ToString()).GetComponent<T>();
	}

	/// <summary>
	/// A PNG header of the given size, enough for Texture2D.
	/// </summary>
	protected static byte[] Png(int width, int height)
	{
		byte[] png = new byte[33];
		new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(png, 0);
		png[19] = (byte)width;
		png[23] = (byte)height;
		return png;
	}
}

/// <summary>
/// An HTTP proxy of the test's own on 127.0.0.1: HttpClient's default proxy points at it, and it
/// answers each URL the code asks for with the status and body the test gives, sent in chunks
/// spaced by the delay.
/// </summary>
public sealed class TestProxy : IDisposable
{
	readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Func<string, Tuple<int, byte[]>> m_answer;
	readonly int m_chunkDelayMs;

	public TestProxy(Func<string, Tuple<int, byte[]>> answer, int chunkDelayMs = 0)
	{
		m_answer = answer;
		m_chunkDelayMs = chunkDelayMs;
		m_listener.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port);
		Task.Run(serve);
	}

	async Task serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await m_listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(async delegate
			{
				using (client)
				{
					try
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream, Encoding.ASCII);
						string url = reader.ReadLine().Split(' ')[1];
						while (!string.IsNullOrEmpty(reader.ReadLine()))
						{
						}
						Tuple<int, byte[]> answer = m_answer(url);
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + answer.Item1 + " X\r\nContent-Length: " + answer.Item2.Length + "\r\nConnection: close\r\n\r\n");
						await stream.WriteAsync(head, 0, head.Length);
						for (int i = 0; i < answer.Item2.Length; i += 1024)
						{
							await stream.WriteAsync(answer.Item2, i, Math.Min(1024, answer.Item2.Length - i));
							await Task.Delay(m_chunkDelayMs);
						}
					}
					catch (Exception)
					{
					}
				}
			});
		}
	}

	public void Dispose()
	{
		m_listener.Stop();
	}
}
