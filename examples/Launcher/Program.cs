// Starts the app as Android does, then takes the user's actions from standard input (see the README).
using System.Reflection;
using System.Text.RegularExpressions;
using AndroidHost;

// The app assembly is loaded by name, so it must be resolvable from the launcher's output folder.
var app = Assembly.Load("DeBelvevo.Android");
Device.Launch(app);
Console.WriteLine(Device.Screen());
for (string line; (line = Console.ReadLine()) != null;)
{
	// Splits the line into words, where a double-quoted run is one word without its quotes: js
	// ShowToast "Hello there" gives js, ShowToast and Hello there.
	var w = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
	if (w.Length == 0) continue;
	Console.WriteLine("> " + line);
	try
	{
		switch (w[0])
		{
			case "back": Device.Back(); break;
			case "up": Device.Up(); break;
			case "tap": Device.Tap(w[1]); break;
			case "tab": Device.Tab(w[1]); break;
			// Every word after the method name goes to the script bridge as a string argument.
			case "js": Console.WriteLine("answer: " + Device.Js(w[1], w[2..])); break;
			case "link": Device.Link(w[1]); break;
			case "dialog": Device.Press(w[1]); break;
			case "push": Device.Push(w[1], w[2], w[3]); break;
			case "open-notification": Device.OpenNotification(); break;
			case "launch": Device.Launch(app); break;
			default: Console.WriteLine("unknown action: " + w[0]); break;
		}
	}
	catch (Exception e)
	{
		// An action given too few words throws IndexOutOfRangeException and lands here like any
		// other error, and the screen is still printed after it.
		Console.WriteLine("error: " + e.Message);
	}
	Console.WriteLine(Device.Screen());
}
