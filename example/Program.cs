// The host's frame loop: builds the scene, then plays each line of standard input as a held key.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

GameObject gameController = Scene.Build ().gameController;
string line;
while ((line = Console.ReadLine ()) != null)
{
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	KeyCode[] keys = (words.Length > 0 ? words [0] : "") switch
	{
		"up" => new[] { KeyCode.UpArrow },
		"down" => new[] { KeyCode.DownArrow },
		"left" => new[] { KeyCode.LeftArrow },
		"right" => new[] { KeyCode.RightArrow },
		"space" => new[] { KeyCode.Space },
		_ => new KeyCode[0],
	};
	int frames = words.Length > 1 ? (int)Math.Round (double.Parse (words [1], CultureInfo.InvariantCulture) / 0.02) : 1;
	for (int i = 0; i < frames; i++)
		Engine.RunFrame (0.02f, keys);
	Engine.RunFrame (0.02f);
	Console.WriteLine (gameController.GetComponent<GameController> ().uiText.GetComponent<Text> ().text);
}
