using System;
using UnityEngine;

/// <summary>The start: builds the scene, opens the menu, then reads a command a line from standard input.</summary>
public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		GameScene.Build();
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try { Console.Write(GameScene.Run(line)); }
			catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException)
			{
				Console.Write(GameScene.Run("help"));
			}
		}
	}
}
