// The start: `dotnet run --project player [-- SceneName]` loads Home (or the scene named), then runs one
// command a line from standard input until its end or `quit`, running frames until idle after each.
using UnityEngine;
using UnityEngine.SceneManagement;

Player.Register();
SceneManager.LoadScene(args.Length > 0 ? args[0] : "Home");
Idle();
bool echo = Console.IsInputRedirected;
string line;
while((line = Console.ReadLine()) != null) {
	line = line.Trim();
	if(line == "quit") break;
	if(echo && line != "") Engine.Print("> " + line);
	Player.Execute(line);
	Idle();
}

// frames until the game waits for the person again
static void Idle() {
	try {
		Engine.RunUntilIdle();
	} catch(Exception e) {
		Player.Error(e);
	}
}
