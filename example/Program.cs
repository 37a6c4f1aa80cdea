// Starts the game as the device does: loads the scene, runs the frame loop for the seconds given (5 by default), quits.
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
		GameScene.Build();
		StandIn.Run(seconds);
		StandIn.Quit();
	}
}
