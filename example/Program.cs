using System;
using UnityEngine;

/// <summary>
/// The host, playing Unity's part: `dotnet run --project example [prefsFile]`. It opens the
/// PlayerPrefs file (else the stand-in's default one in the user's config folder), registers
/// the scenes and Resources, loads scene 0 and runs a few frames, then reads commands from
/// standard input, one a line (see Commands), until the input ends.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			PlayerPrefs.Open(args[0]);
		}
		Scenes.Register();
		Host.LoadScene(0);
		Host.Run(0.1f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
			{
				Console.WriteLine("> " + line.Trim());
			}
			Commands.Run(line);
		}
	}
}
