using System;

/// <summary>
/// The host program: builds the game's scenes and prefabs in the stand-in engine, loads MainMenu and runs the
/// typed commands (click, drag, wait, show, quit) from standard input.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		int seed = 1;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		Host.Setup(seed, "playerprefs.prefs");
		Host.Start();
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null) {
			if (line.Trim() == "quit") break;
			Host.Execute(line);
		}
	}
}
