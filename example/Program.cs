// Starts the game at level "menu" and runs the commands read from standard input, one a line.
using System;

public static class Program {
	public static void Main() {
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Host.Run(line));
	}
}
