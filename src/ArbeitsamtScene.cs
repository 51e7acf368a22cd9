/*
 * Builds the whole "Arbeitsamt" scene in code and is registered by Program under that name, so
 * SceneManager runs it on every load of the scene. It makes three roots: one for the persistent
 * elements and background music, one for GameControl with the game's data lists and a pool of item
 * buttons, and a canvas holding the administrators, the two item scroll lists, the stats panel and
 * every menu panel. The wiring ties these together: the scroll lists point at each other and share
 * the pool, the stats panel reads the selected list, and each button's click goes to a GameControl
 * handler. The engine wakes the roots only after Build returns, so every field set here is in
 * place before any Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The scene "Arbeitsamt" as the editor had built it: its objects, components, references and the game's data
public static class ArbeitsamtScene
{
	public static void Build()
	{
		// The tests find exactly one PersistentElements after a restart reloads this scene, and
		// its win and loss counts carry over.
		GameObject persistent = new GameObject("PersistentElements");
		persistent.AddComponent<PersistentElements>();
		Child("Hintergrundmusik", persistent).AddComponent<AudioSource>();

		GameObject control = new GameObject("GameControl");
		GameControl gameControl = control.AddComponent<GameControl>();
		BoostItemList boostItems = control.AddComponent<BoostItemList>();
		// Boost arguments run name, isOnWall, boostT, boostB, boostK, then any number of job
		// names; Urkunde, for example, hangs on a wall and adds 1, 1, 1 toward Arzt and
		// Programmierer.
		boostItems.boostItemList = new List<BoostItem>
		{
			Boost("Urkunde", true, 1, 1, 1, "Arzt", "Programmierer"),
			Boost("Sternkarte", true, 2, 2, 2, "Astronaut"),
			Boost("Notenblatt", true, 2, 1, 2, "Musiker"),
			Boost("Kaffeetasse", false, 1, 0, 1, "Programmierer"),
			Boost("Kaktus", false, 0, 2, 1, "Gaertner"),
			Boost("Kochbuch", false, 1, 2, 2, "Koch")
		};
		// The tests count this list after an administrator draws from it: 6 minus the items now on
		// that administrator's placeholders.
		gameControl.boostItems = boostItems;
		gameControl.jobs = control.AddComponent<JobList>();
		// NewJob arguments run name, t, b, k, then the male and female display names and
		// femaleCharacter; the tests pick the display name by the target job's femaleCharacter.
		gameControl.jobs.jobList = new List<Job>
		{
			NewJob("Astronaut", 9, 8, 3, "Astronaut", "Astronautin", true),
			NewJob("Koch", 3, 6, 8, "Koch", "Köchin", false),
			NewJob("Programmierer", 8, 2, 2, "Programmierer", "Programmiererin", true),
			NewJob("Gaertner", 2, 9, 3, "Gärtner", "Gärtnerin", false),
			NewJob("Musiker", 2, 3, 9, "Musiker", "Musikerin", true),
			NewJob("Arzt", 6, 9, 6, "Arzt", "Ärztin", false)
		};
		gameControl.jobItems = control.AddComponent<JobItemList>();
		// The tests expect 12 - numberOfDisplayedItems, that is 3, of these twelve to remain here
		// after launch.
		gameControl.jobItems.jobItemList = new List<JobItem>
		{
			Item("Rakete", 10, 7, 3), Item("Teleskop", 8, 8, 2), Item("Laptop", 9, 1, 2),
			Item("Taschenrechner", 7, 2, 1), Item("Kochtopf", 2, 6, 9), Item("Nudelholz", 4, 5, 8),
			Item("Spaten", 1, 9, 4), Item("Giesskanne", 3, 10, 2), Item("Gitarre", 2, 2, 10),
			Item("Trommel", 1, 4, 8), Item("Stethoskop", 6, 10, 5), Item("Pflaster", 7, 8, 7)
		};
		gameControl.numberOfDisplayedItems = 9;
		// Three JobItemList components sit on this one object, so these fields are the only thing
		// that tells them apart.
		gameControl.jobItemsDisplayed = control.AddComponent<JobItemList>();
		gameControl.jobItemsSelected = control.AddComponent<JobItemList>();
		// Only the selected list gets a change listener; the displayed list reports to no one.
		gameControl.jobItemsSelected.changeListener = gameControl;
		gameControl.introSentences = new List<GameControl.IntroSentence>
		{
			Sentence("Unser Kind soll einmal ", " werden!"),
			Sentence("Wir wünschen uns so sehr, dass unser Kind ", " wird."),
			Sentence("Schon der Opa sagte: Unser Kind wird ", ", sonst nichts!")
		};
		// The prefab is a root object, made inactive so that it is never rendered and never
		// counted as waiting to start.
		SimpleObjectPool pool = control.AddComponent<SimpleObjectPool>();
		pool.prefab = new GameObject("JobItemButton");
		pool.prefab.SetActive(false);
		JobItemButton prefabButton = pool.prefab.AddComponent<JobItemButton>();
		prefabButton.buttonComponent = pool.prefab.AddComponent<Button>();
		// Program.Find matches a job item button by this image's sprite name, which Item sets to
		// the item's name, so typing "Laptop" clicks the Laptop button.
		prefabButton.iconImage = Child("Icon", pool.prefab).AddComponent<Image>();

		GameObject canvas = new GameObject("Arbeitsamt");
		gameControl.administratorPanel = (RectTransform)Child("Betreuer", canvas).transform;
		// The bool flags give one placeholder each: Herr Huber gets wall, wall, table; Frau
		// Schmidt gets wall, table.
		AddAdministrator(gameControl.administratorPanel.gameObject, "Herr Huber", true, true, false);
		AddAdministrator(gameControl.administratorPanel.gameObject, "Frau Schmidt", true, false, false);

		JobItemScrollList displayed = Child("Auswahl", canvas).AddComponent<JobItemScrollList>();
		JobItemScrollList selected = Child("Gewählt", canvas).AddComponent<JobItemScrollList>();
		// Each list names the other as the target, so a clicked item moves across; both lists draw
		// their buttons from the same pool.
		displayed.otherItemScrollList = selected;
		displayed.jobItemList = gameControl.jobItemsDisplayed;
		displayed.buttonObjectPool = pool;
		selected.otherItemScrollList = displayed;
		selected.jobItemList = gameControl.jobItemsSelected;
		selected.buttonObjectPool = pool;
		// Only the selected list has a cap: in the tests, a fourth click on a displayed item
		// leaves it where it is.
		selected.maxNumItems = 3;
		gameControl.displayedItemsScrollList = displayed;
		StatsPanel stats = Child("Werte", canvas).AddComponent<StatsPanel>();
		// The tests expect each bar's width to be the selected items' mean of t, b or k times 40.
		stats.selectedItemsScrollList = selected;
		stats.barT = (RectTransform)Child("BalkenT", stats.gameObject).transform;
		stats.barB = (RectTransform)Child("BalkenB", stats.gameObject).transform;
		stats.barK = (RectTransform)Child("BalkenK", stats.gameObject).transform;

		// This panel has no text of its own; its Image is index 0 among its child images, so
		// "Bild" is index 1, and the tests scale and read that one.
		gameControl.familyPanel = Panel("Familie", canvas);
		gameControl.familyPanel.gameObject.AddComponent<Image>().sprite = new Sprite("Familie");
		Child("Bild", gameControl.familyPanel.gameObject).AddComponent<Image>();
		Child("Satz", gameControl.familyPanel.gameObject).AddComponent<Text>();

		// Each extra string becomes a Text child in order, so the tests read a text by its
		// position in this argument list.
		gameControl.startPanel = Panel("Startseite", canvas, "Arbeitsamt");
		AddButton("Start", gameControl.startPanel, gameControl.OnStartClicked);
		AddButton("Manual", gameControl.startPanel, gameControl.OnManualClicked);
		AddButton("Credits", gameControl.startPanel, gameControl.OnCreditsClicked);
		AddButton("Statistics", gameControl.startPanel, gameControl.OnStatisticsClicked);
		AddButton("Quit", gameControl.startPanel, gameControl.OnQuitClicked);
		gameControl.manualPanel = Panel("Anleitung", canvas, "Die Familie wünscht sich einen Beruf für ihr Kind. Wähle drei Dinge für das Kind. Dann darfst du ein Ding oder den Betreuer wechseln: Die Dinge im Büro des Betreuers ziehen das Ergebnis zu ihren Berufen.");
		AddButton("Back", gameControl.manualPanel, gameControl.OnBackToStartClicked);
		gameControl.creditsPanel = Panel("Abspann", canvas, "Arbeitsamt - ein Spiel über Wünsche und Zufall.");
		AddButton("Back", gameControl.creditsPanel, gameControl.OnBackToStartClicked);
		// Text index 3 holds the wins and index 5 the losses, both starting at "0".
		gameControl.winsPanel = Panel("Statistik", canvas, "Bisher", "", "Gewonnen:", "0", "Verloren:", "0");
		AddButton("Back", gameControl.winsPanel, gameControl.OnBackToStartClicked);

		gameControl.choicesPanel = Panel("Wahl", canvas, "Noch etwas ändern?");
		AddButton("ChangeItem", gameControl.choicesPanel, gameControl.OnChangeItemButtonClicked);
		AddButton("ChangeAdministrator", gameControl.choicesPanel, gameControl.OnChangeBetreuerButtonClicked);
		AddButton("NoChange", gameControl.choicesPanel, gameControl.OnNoChangeButtonClicked);
		// The empty second text is index 1; the tests expect it to be filled while the panel
		// shows.
		gameControl.computingPanel = Panel("Berechnung", canvas, "Das Amt berechnet die Zukunft deines Kindes", "");
		gameControl.computingAudio = Child("Rechner", gameControl.computingPanel.gameObject).AddComponent<AudioSource>();
		gameControl.preResultsPanel = Panel("Vorergebnis", canvas, "Der Bescheid ist da!");
		// Index 1 is left empty for the result's display name; indices 3 and 5 hold wins and
		// losses as in the statistics panel.
		gameControl.resultsPanel = Panel("Ergebnis", canvas, "Dein Kind wird", "", "Gewonnen:", "0", "Verloren:", "0");
		AddButton("Restart", gameControl.resultsPanel, gameControl.OnRestartClicked);
		AddButton("RestartToStart", gameControl.resultsPanel, gameControl.OnRestartToStartClicked);
		gameControl.coverPanel = Panel("Blende", canvas);
		gameControl.coverPanel.gameObject.AddComponent<Image>();
	}

	/// <summary>
	/// Every object below a root is made through this, so the hierarchy order is the order of these
	/// calls.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	// a hidden panel with a Text child for each text
	static RectTransform Panel(string name, GameObject parent, params string[] texts)
	{
		GameObject panel = Child(name, parent);
		// The panel is hidden before its children are added, so none of them shows until
		// GameControl activates the panel.
		panel.SetActive(false);
		foreach(string text in texts)
			Child("Text", panel).AddComponent<Text>().text = text;
		return (RectTransform)panel.transform;
	}

	static void AddButton(string name, RectTransform panel, UnityAction onClick)
	{
		// The object name is also the button's name, which Program.Find matches; several panels
		// each have a "Back", and only the active one is clicked.
		Child(name, panel.gameObject).AddComponent<Button>().onClick.AddListener(onClick);
	}

	// a hidden administrator with a portrait, a boost item placeholder for each onWall value, and its voice and mouse clicks
	static void AddAdministrator(GameObject panel, string portrait, params bool[] onWall)
	{
		GameObject admin = Child(portrait, panel);
		// Both administrators start hidden; the tests find only one Administrator under the panel
		// at a time.
		admin.SetActive(false);
		admin.AddComponent<Image>().sprite = new Sprite(portrait);
		admin.AddComponent<Administrator>();
		foreach(bool isOnWall in onWall)
		{
			// A placeholder is named "Wand" when on the wall and "Tisch" otherwise, and keeps that
			// flag.
			GameObject placeholder = Child(isOnWall ? "Wand" : "Tisch", admin);
			placeholder.AddComponent<Image>();
			placeholder.AddComponent<BoostItemPlaceholder>().isOnWall = isOnWall;
		}
		AdminSoundsPlayer sounds = Child("Geräusche", admin).AddComponent<AdminSoundsPlayer>();
		// The cue starts add up: the voice cues of 1.5, 1.0 and 2.0 s start at 0, 1.5 and 2.5 s,
		// and the click cues of 0.5 and 0.8 s start at 0 and 0.5 s.
		sounds.adminSounds = CuePlayer("Stimme", sounds.gameObject, 1.5f, 1.0f, 2.0f);
		sounds.mouseClicks = CuePlayer("Mausklicks", sounds.gameObject, 0.5f, 0.8f);
	}

	// an AudioSource whose cues of these lengths follow one another in its clip
	static RandomCuePlayer CuePlayer(string name, GameObject parent, params float[] cueLengths)
	{
		GameObject go = Child(name, parent);
		go.AddComponent<AudioSource>();
		RandomCuePlayer player = go.AddComponent<RandomCuePlayer>();
		player.cues = new List<RandomCuePlayer.CueInfo>();
		// Each cue starts where the one before it ends, so the clip is read as back-to-back
		// segments.
		float cueStart = 0f;
		foreach(float cueLength in cueLengths)
		{
			RandomCuePlayer.CueInfo cue = new RandomCuePlayer.CueInfo();
			cue.cueStart = cueStart;
			cue.cueLength = cueLength;
			player.cues.Add(cue);
			cueStart += cueLength;
		}
		return player;
	}

	static Job NewJob(string name, int t, int b, int k, string displayNameMale, string displayNameFemale, bool femaleCharacter)
	{
		Job job = new Job();
		job.name = name;
		job.t = t;
		job.b = b;
		job.k = k;
		// The intro sprite takes the male display name, for example "Traum Koch".
		job.introImage = new Sprite("Traum " + displayNameMale);
		job.displayNameMale = displayNameMale;
		job.displayNameFemale = displayNameFemale;
		job.femaleCharacter = femaleCharacter;
		return job;
	}

	static JobItem Item(string name, int t, int b, int k)
	{
		JobItem item = new JobItem();
		item.name = name;
		// The icon sprite shares the item's name, which is what Program.Find compares against.
		item.icon = new Sprite(name);
		item.t = t;
		item.b = b;
		item.k = k;
		return item;
	}

	static BoostItem Boost(string name, bool isOnWall, int boostT, int boostB, int boostK, params string[] boostedJobs)
	{
		BoostItem item = new BoostItem();
		item.name = name;
		item.icon = new Sprite(name);
		item.isOnWall = isOnWall;
		item.boostT = boostT;
		item.boostB = boostB;
		item.boostK = boostK;
		// boostedJobs hold Job.name values, such as "Gaertner", not display names such as
		// "Gärtner".
		item.boostedJobs = new List<string>(boostedJobs);
		return item;
	}

	static GameControl.IntroSentence Sentence(string preString, string postString)
	{
		GameControl.IntroSentence sentence = new GameControl.IntroSentence();
		sentence.preString = preString;
		sentence.postString = postString;
		return sentence;
	}
}
