using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's start: gives the engine the scene "Arbeitsamt", loads it and lets the player click by typing what to click
public static class Program
{
	public static void Main()
	{
		Launch();
		Engine.Render();
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if(Click(line))
			{
				Console.WriteLine("-- " + line);
				Engine.Render();
			}
			else
				Console.WriteLine("Nichts Aktives zum Klicken heißt \"" + line + "\".");
		}
	}

	public static void Launch()
	{
		SceneManager.AddScene("Arbeitsamt", ArbeitsamtScene.Build);
		SceneManager.LoadSceneAsync("Arbeitsamt");
		RunFrames();
	}

	// the active button of that name, or the button of the job item of that name
	public static Button Find(string name)
	{
		foreach(Button button in UnityEngine.Object.FindObjectsOfType(typeof(Button)))
		{
			JobItemButton jobItemButton = button.GetComponent<JobItemButton>();
			if(button.name == name || (jobItemButton && jobItemButton.iconImage.sprite.name == name))
				return button;
		}
		return null;
	}

	public static bool Click(string name)
	{
		Button button = Find(name);
		if(button == null)
			return false;
		button.onClick.Invoke();
		RunFrames();
		return true;
	}

	// frames until nothing waits any more, at most 30 s of game time
	static void RunFrames()
	{
		for(float end = Time.time + 30f; Engine.Busy && Time.time < end;)
			Engine.Frame();
	}
}
