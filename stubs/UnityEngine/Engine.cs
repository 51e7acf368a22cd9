// Stand-in for the Unity engine: its player loop (frames, Start, Update, coroutines, scene loads) and the screen as text; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		// game time of one frame step, fixed so that a run is the same every time
		public const float frameTime = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static int frame;

		// set by Application.Quit
		public static bool quit;

		// true while a scene load, a Start or a coroutine waits for a frame
		public static bool Busy
		{
			get
			{
				return SceneManager.pending != null || coroutines.Count > 0 || starting.Exists(behaviour => behaviour.gameObject.activeInHierarchy);
			}
		}

		public static void Reset()
		{
			objects.Clear();
			starting.Clear();
			coroutines.Clear();
			frame = 0;
			Time.time = 0f;
			quit = false;
			SceneManager.pending = null;
		}

		public static void Frame()
		{
			frame ++;
			Time.time = frame * frameTime;
			SceneManager.LoadPending();

			foreach(MonoBehaviour behaviour in starting.ToArray())
			{
				if(behaviour.gameObject.activeInHierarchy)
				{
					starting.Remove(behaviour);
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}

			foreach(GameObject go in objects.ToArray())
			{
				foreach(Component component in go.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if(behaviour != null && behaviour.started && go.activeInHierarchy)
						behaviour.Call("Update");
				}
			}

			foreach(Coroutine coroutine in coroutines.ToArray())
			{
				if(!coroutine.owner.gameObject.activeInHierarchy || (coroutine.Due() && !coroutine.Next()))
					coroutines.Remove(coroutine);
			}
		}

		// prints every active object in hierarchy order: its name, text, sprite, playing sound and set width
		public static void Render()
		{
			foreach(GameObject go in objects.ToArray())
			{
				if(go.parent == null)
					Render(go, "");
			}
		}

		static void Render(GameObject go, string indent)
		{
			if(!go.activeSelf)
				return;
			string line = indent + go.name;
			Text text = go.GetComponent<Text>();
			if(text)
				line += " \"" + text.text + "\"";
			Image image = go.GetComponent<Image>();
			if(image && image.sprite)
				line += " [" + image.sprite.name + "]";
			AudioSource audio = go.GetComponent<AudioSource>();
			if(audio && audio.isPlaying)
				line += " (playing)";
			RectTransform rectTransform = (RectTransform)go.transform;
			if(rectTransform.sized)
				line += " width " + rectTransform.rect.width.ToString("0.##");
			Console.WriteLine(line);
			foreach(GameObject child in go.children)
				Render(child, indent + "  ");
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		IEnumerator routine;
		float wakeTime;
		int startFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// runs up to the next yield; false once the routine has ended
		internal bool Next()
		{
			if(!routine.MoveNext())
				return false;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wakeTime = Time.time + (wait != null ? wait.seconds : 0f);
			startFrame = Engine.frame;
			return true;
		}

		internal bool Due()
		{
			return Engine.frame > startFrame && Time.time >= wakeTime;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		// maximum excluded; min when max <= min
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pending;

		// a scene is known by its name together with the code that builds it
		public static void AddScene(string sceneName, Action build)
		{
			scenes[sceneName] = build;
		}

		public static void LoadSceneAsync(string sceneName)
		{
			pending = sceneName;
		}

		internal static void LoadPending()
		{
			if(pending == null)
				return;
			Action build = scenes[pending];
			pending = null;
			foreach(GameObject go in Engine.objects.ToArray())
			{
				if(go.parent == null && !go.keep)
					go.Remove();
			}
			Engine.building = true;
			build();
			Engine.building = false;
			foreach(GameObject go in Engine.objects.ToArray())
			{
				if(go.parent == null)
					go.Wake();
			}
		}
	}
}
