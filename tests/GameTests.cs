/*
 * Tests the built scene by driving it as a player would, then checks the list and pool rules that
 * the play rests on. Each test gets a fresh instance, and the constructor resets the engine, seeds
 * the random generator and launches the scene, so every test starts from the same draw.
 * Program.Click runs frames until nothing is waiting. Calling Find(...).onClick.Invoke() runs no
 * frames, which lets a test step time itself with Frames and look at a state partway through. Some
 * tests also work with administrators, lists and pools directly to set up exact inputs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene as the program builds it, clicked as a player clicks; one test a job of shared/jobs.md, then the rules they rest on
public class GameTests
{
	GameControl game;

	public GameTests()
	{
		// Reset clears the objects and time that the previous test left behind; the seed 7 fixes
		// which items, target job and administrator are drawn.
		Engine.Reset();
		Random.InitState(7);
		Program.Launch();
		game = Find<GameControl>();
	}

	static T Find<T>() where T : Object
	{
		// Single also fails the test if the type exists zero or several times.
		return (T)Object.FindObjectsOfType(typeof(T)).Single();
	}

	static void Frames(float seconds)
	{
		// Whole frames of 0.02 s run until time reaches the end, ignoring whether anything waits;
		// Frames(1f) from time 0 runs 50 frames.
		for(float end = Time.time + seconds; Time.time < end;)
			Engine.Frame();
	}

	static string TextOf(RectTransform panel, int index)
	{
		// Since no panel carries a Text itself, the index is the position of the string passed to
		// Panel.
		return panel.GetComponentsInChildren<Text>()[index].text;
	}

	static string[] Names(JobItemList list)
	{
		return list.jobItemList.Select(item => item.name).ToArray();
	}

	static BoostItem Boost(bool isOnWall, string boostedJob)
	{
		BoostItem item = new BoostItem();
		item.isOnWall = isOnWall;
		item.boostT = item.boostB = item.boostK = 1;
		item.boostedJobs = new List<string> { boostedJob };
		return item;
	}

	Job Target()
	{
		return game.jobs.jobList.Single(job => job.name == PersistentElements.Instance.lastJob);
	}

	// the name of the job in the gender of the target job's child
	string Named(Job job)
	{
		return Target().femaleCharacter ? job.displayNameFemale : job.displayNameMale;
	}

	string[] SelectThree()
	{
		// The names are read before clicking, because each click moves an item out of the
		// displayed list.
		string[] names = Names(game.jobItemsDisplayed);
		for(int i = 0; i < 3; i ++)
			Program.Click(names[i]);
		return names;
	}

	[Fact]
	public void LaunchShowsItemsAdministratorSentenceAndStartPanel()
	{
		Assert.Equal(game.numberOfDisplayedItems, game.displayedItemsScrollList.transform.childCount);
		Assert.Equal(12 - game.numberOfDisplayedItems, game.jobItems.Count);
		Administrator admin = game.administratorPanel.GetComponentsInChildren<Administrator>().Single();
		BoostItemPlaceholder[] placeholders = admin.GetComponentsInChildren<BoostItemPlaceholder>();
		Assert.Contains(placeholders, placeholder => placeholder.isOnWall);
		Assert.Contains(placeholders, placeholder => !placeholder.isOnWall);
		for(int i = 0; i < placeholders.Length; i ++)
		{
			Assert.Equal(placeholders[i].isOnWall, admin.GetBoostItem(i).isOnWall);
			Assert.Same(admin.GetBoostItem(i).icon, placeholders[i].boostItemImage.sprite);
		}
		Assert.Equal(6 - placeholders.Length, game.boostItems.Count);
		// a pool with no item for the wall placeholders fills the others
		admin.ReturnBoostItemsToPool();
		BoostItemList tableOnly = new BoostItemList(1);
		tableOnly.Add(Boost(false, "Koch"));
		admin.SetupBoostItemsFromPool(tableOnly);
		Assert.Equal(1, admin.BoostItemCount());
		// The family sentence shows the target job's name between ">" and "<".
		Assert.Contains(">" + Named(Target()) + "<", game.familyPanel.GetComponentInChildren<Text>().text);
		Assert.True(game.startPanel.gameObject.activeSelf);
	}

	[Fact]
	public void StartZoomsTheFamilyThenHidesItAndPlaysMusic()
	{
		// Invoking the click without running frames leaves the intro running, so Frames(2f) can
		// catch the family image while it is zoomed.
		Program.Find("Start").onClick.Invoke();
		Transform image = game.familyPanel.GetComponentsInChildren<Image>()[1].transform;
		Frames(2f);
		Assert.False(game.startPanel.gameObject.activeSelf);
		Assert.True(game.familyPanel.gameObject.activeSelf);
		Assert.True(image.localScale.x > 1.5f);
		Frames(game.introDuration);
		Assert.False(game.familyPanel.gameObject.activeSelf);
		Assert.Equal(1f, image.localScale.x);
		Assert.True(PersistentElements.Instance.GetComponentInChildren<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData("Manual", "manualPanel")]
	[InlineData("Credits", "creditsPanel")]
	public void PanelShowsAndBackReturnsToStart(string button, string panelField)
	{
		// Reflection fetches the panel named by the test data, so one test covers both panels.
		RectTransform panel = (RectTransform)typeof(GameControl).GetField(panelField).GetValue(game);
		Program.Click(button);
		Assert.True(panel.gameObject.activeSelf);
		Assert.False(game.startPanel.gameObject.activeSelf);
		Program.Click("Back");
		Assert.False(panel.gameObject.activeSelf);
		Assert.True(game.startPanel.gameObject.activeSelf);
	}

	[Fact]
	public void StatisticsShowWinsAndLosses()
	{
		PersistentElements.Instance.nWins = 2;
		PersistentElements.Instance.nLosses = 5;
		Program.Click("Statistics");
		Assert.Equal("2", TextOf(game.winsPanel, 3));
		Assert.Equal("5", TextOf(game.winsPanel, 5));
		Assert.True(game.winsPanel.gameObject.activeSelf);
		Program.Click("Back");
		Assert.True(game.startPanel.gameObject.activeSelf);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		// Main reads the console, so stdout and stdin are swapped for strings; after "Quit" sets
		// Engine.quit the loop stops, so "Manual" is never read and "Anleitung" never printed.
		TextWriter output = System.Console.Out;
		StringWriter screen = new StringWriter();
		System.Console.SetOut(screen);
		System.Console.SetIn(new StringReader("Quit\nManual\n"));
		// Reset is needed because the constructor has already launched one scene.
		Engine.Reset();
		Program.Main();
		System.Console.SetOut(output);
		Assert.True(Engine.quit);
		Assert.DoesNotContain("Anleitung", screen.ToString());
	}

	[Fact]
	public void ItemsMoveBetweenListsUpToThreeAndBarsShowTheirMean()
	{
		string[] names = Names(game.jobItemsDisplayed);
		StatsPanel stats = Find<StatsPanel>();
		Program.Click(names[0]);
		Program.Click(names[0]);
		Assert.Empty(game.jobItemsSelected.jobItemList);
		Assert.Equal(0f, stats.barT.rect.width);
		// Worked through: 1 in gives [1]; 0 gives [1, 0]; 1 back gives [0]; 2 and 3 give [0, 2,
		// 3]; 4 is refused at the cap of 3.
		foreach(int i in new[] { 1, 0, 1, 2, 3, 4 })
			Program.Click(names[i]);
		Assert.Equal(new[] { names[0], names[2], names[3] }, Names(game.jobItemsSelected));
		Assert.Equal(3, stats.selectedItemsScrollList.transform.childCount);
		// The displayed order after items come back is not fixed, so both sides are sorted.
		Assert.Equal(names.Where((name, i) => i == 1 || i > 3).OrderBy(name => name), Names(game.jobItemsDisplayed).OrderBy(name => name));
		List<JobItem> chosen = game.jobItemsSelected.jobItemList;
		Assert.Equal(chosen.Average(item => item.t) * 40, stats.barT.rect.width, 3);
		Assert.Equal(chosen.Average(item => item.b) * 40, stats.barB.rect.width, 3);
		Assert.Equal(chosen.Average(item => item.k) * 40, stats.barK.rect.width, 3);
		// the displayed list's mean counts the items it held from the start
		game.displayedItemsScrollList.SetStatsPanel(stats);
		Assert.Equal(game.jobItemsDisplayed.jobItemList.Average(item => item.t) * 40, stats.barT.rect.width, 3);
		// a target list that has never been active shows the item it gets
		GameObject hidden = new GameObject("Versteckt");
		hidden.SetActive(false);
		JobItemScrollList target = hidden.AddComponent<JobItemScrollList>();
		target.jobItemList = hidden.AddComponent<JobItemList>();
		target.buttonObjectPool = game.displayedItemsScrollList.buttonObjectPool;
		game.displayedItemsScrollList.otherItemScrollList = target;
		Program.Click(names[1]);
		Assert.Equal(1, target.transform.childCount);
	}

	[Fact]
	public void ThirdItemOpensTheChoices()
	{
		string[] names = Names(game.jobItemsDisplayed);
		Program.Click(names[0]);
		Program.Click(names[1]);
		Assert.False(game.choicesPanel.gameObject.activeSelf);
		Program.Click(names[2]);
		Assert.True(game.choicesPanel.gameObject.activeSelf);
		Assert.All(new[] { "ChangeItem", "ChangeAdministrator", "NoChange" }, button => Assert.NotNull(Program.Find(button)));
	}

	[Fact]
	public void NoChangeComputesThenShowsTheResultAndCountsIt()
	{
		Program.Click("Start");
		SelectThree();
		// The click is invoked without running frames, so one second of frames can be watched
		// while the computing panel shows.
		Program.Find("NoChange").onClick.Invoke();
		Frames(1f);
		Assert.True(game.computingPanel.gameObject.activeSelf);
		Assert.NotEmpty(TextOf(game.computingPanel, 1));
		Assert.True(game.computingAudio.isPlaying);
		Frames(10f);
		Assert.False(game.computingPanel.gameObject.activeSelf);
		Assert.True(game.resultsPanel.gameObject.activeSelf);
		string result = TextOf(game.resultsPanel, 1);
		Assert.Contains(game.jobs.jobList, job => Named(job) == result);
		// The player wins when the shown name equals the target job's name in the same gender.
		bool win = Named(Target()) == result;
		Assert.Equal(win ? "1" : "0", TextOf(game.resultsPanel, 3));
		Assert.Equal(win ? "0" : "1", TextOf(game.resultsPanel, 5));
	}

	[Fact]
	public void ChangeItemLetsOneItemBackThenTheThirdGivesTheResult()
	{
		string[] names = SelectThree();
		Program.Click("ChangeItem");
		Assert.False(game.choicesPanel.gameObject.activeSelf);
		// Only one item may go back: removing names[0] works, but the click on names[1] leaves it
		// selected.
		Program.Click(names[0]);
		Program.Click(names[1]);
		Assert.Equal(new[] { names[1], names[2] }, Names(game.jobItemsSelected));
		// Refilling the third slot goes straight to computing without reopening the choices.
		Program.Find(names[3]).onClick.Invoke();
		Assert.True(game.computingPanel.gameObject.activeSelf);
		Assert.False(game.choicesPanel.gameObject.activeSelf);
	}

	[Fact]
	public void ChangeAdministratorDrawsNewBoostItemsPlaysSoundsThenComputes()
	{
		SelectThree();
		Administrator before = game.administratorPanel.GetComponentsInChildren<Administrator>().Single();
		Program.Find("ChangeAdministrator").onClick.Invoke();
		Administrator after = game.administratorPanel.GetComponentsInChildren<Administrator>().Single();
		Assert.NotSame(before, after);
		Assert.Equal(0, before.BoostItemCount());
		Assert.Equal(6 - after.BoostItemCount(), game.boostItems.Count);
		BoostItemPlaceholder[] placeholders = after.GetComponentsInChildren<BoostItemPlaceholder>();
		for(int i = 0; i < placeholders.Length; i ++)
			Assert.Same(after.GetBoostItem(i).icon, placeholders[i].boostItemImage.sprite);

		AudioSource[] sounds = after.GetComponentsInChildren<AudioSource>();
		bool[] played = new bool[sounds.Length];
		// Every frame over 2.9 s is sampled, since each sound plays only briefly; both of the new
		// administrator's sources must play, and computing must start only after 2.9 s and within
		// 0.2 s more.
		for(float end = Time.time + 2.9f; Time.time < end;)
		{
			Engine.Frame();
			for(int i = 0; i < sounds.Length; i ++)
				played[i] |= sounds[i].isPlaying;
		}
		Assert.Equal(new[] { true, true }, played);
		Assert.False(game.computingPanel.gameObject.activeSelf);
		Frames(0.2f);
		Assert.True(game.computingPanel.gameObject.activeSelf);
	}

	[Fact]
	public void RestartPlaysTheIntroWithAnotherTargetAndKeepsTheCounts()
	{
		SelectThree();
		Program.Click("NoChange");
		string lastJob = PersistentElements.Instance.lastJob;
		// Restart reloads the scene, so a new GameControl replaces the old one while the counts
		// carry over: one finished game makes one win or loss.
		Program.Find("Restart").onClick.Invoke();
		Frames(1f);
		GameControl reloaded = Find<GameControl>();
		Assert.NotSame(game, reloaded);
		Assert.False(reloaded.startPanel.gameObject.activeSelf);
		Assert.True(reloaded.familyPanel.gameObject.activeSelf);
		Assert.NotEqual(lastJob, PersistentElements.Instance.lastJob);
		Assert.Equal(1, Find<PersistentElements>().nWins + PersistentElements.Instance.nLosses);
	}

	[Fact]
	public void RestartToStartShowsTheStartPanel()
	{
		SelectThree();
		Program.Click("NoChange");
		Program.Click("RestartToStart");
		GameControl reloaded = Find<GameControl>();
		Assert.True(reloaded.startPanel.gameObject.activeSelf);
		Assert.False(reloaded.resultsPanel.gameObject.activeSelf);
	}

	// the selected items' mean (8, 5, 2) lies nearest to Programmierer (8, 2, 2); three boosts of 1 pull it onto Astronaut (9, 8, 3)
	[Theory]
	[InlineData("Koch", "Programmierer")]
	[InlineData("Astronaut", "Astronaut")]
	public void ResultIsTheJobNearestToTheBoostedMean(string boostedJob, string result)
	{
		Administrator admin = game.administratorPanel.GetComponentsInChildren<Administrator>().Single();
		admin.ReturnBoostItemsToPool();
		// Six items alternating wall and table all boost the same job, so the administrator's
		// every placeholder pulls one way.
		BoostItemList pool = new BoostItemList(6);
		for(int i = 0; i < 6; i ++)
			pool.Add(Boost(i % 2 == 0, boostedJob));
		admin.SetupBoostItemsFromPool(pool);
		JobItem item = new JobItem();
		item.t = 8;
		item.b = 5;
		item.k = 2;
		for(int i = 0; i < 3; i ++)
			game.jobItemsSelected.Add(item);
		Program.Click("NoChange");
		Assert.Equal(Named(game.jobs.jobList.Single(job => job.name == result)), TextOf(game.resultsPanel, 1));
	}

	[Fact]
	public void BoostItemPoolKeepsItsWallIndicesAcrossRemoveAtAndAdd()
	{
		BoostItemList pool = new BoostItemList(3);
		BoostItem first = Boost(true, "Koch"), second = Boost(false, "Koch"), third = Boost(true, "Koch");
		pool.Add(first);
		pool.Add(second);
		pool.Add(third);
		// After removing first the pool holds [second, third], so the only wall item is third and
		// the only table item is second.
		pool.RemoveAt(0);
		Assert.Equal(1, pool.CountOnWall());
		Assert.Same(third, pool.GetOnWallBoostItem(0));
		Assert.Same(second, pool.GetNotOnWallBoostItem(0));
		// first is appended, giving [second, third, first]: the wall items sit at 1 and 2, and no
		// second table item exists, so that lookup gives -1.
		pool.Add(first);
		Assert.Equal(new[] { 1, 2 }, new[] { pool.GetIdxOfOnWallBoostItem(0), pool.GetIdxOfOnWallBoostItem(1) });
		Assert.Equal(-1, pool.GetIdxOfNotOnWallBoostItem(1));
	}

	[Fact]
	public void PoolDestroysAnObjectFromAnotherPoolAndKeepsItsOwn()
	{
		SimpleObjectPool pool = game.GetComponent<SimpleObjectPool>();
		GameObject button = game.displayedItemsScrollList.transform.GetChild(0).gameObject;
		// An object from another pool is destroyed and drops out of the list's children, while the
		// game's own pool keeps its object and hands that same object back.
		new GameObject("Pool").AddComponent<SimpleObjectPool>().ReturnObject(button);
		Assert.False((bool)button);
		Assert.Equal(game.numberOfDisplayedItems - 1, game.displayedItemsScrollList.transform.childCount);
		GameObject own = game.displayedItemsScrollList.transform.GetChild(0).gameObject;
		pool.ReturnObject(own);
		Assert.True((bool)own);
		Assert.Same(own, pool.GetObject());
	}
}
