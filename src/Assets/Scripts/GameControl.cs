/*
 * Runs one round of the game. Start draws a hidden target job that differs from the last round's,
 * shows it in a zooming intro and activates a random admin holding boost items. When the selected
 * list reaches three items for the first time, the choices panel opens; after any choice button,
 * firstPhase is false and the next full selection computes the result. ComputeResults averages the
 * selected items' t, b and k, pulls them toward each job by the active admin's matching boosts and
 * picks the nearest job. ShowResults animates this and counts a win when the picked job is the
 * target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Reference resolution that Start divides the real screen size by to get screenScaling.
    /// </summary>
    public static float referenceScreenWidth = 720.0f;
    public static float referenceScreenHeight = 1280.0f;

	// lists for storing the available options for jobs as well
	// as the options available for character selection
	[Space]
	public					JobList							jobs;
	[Space]
	public					JobItemList						jobItems;

	// displayed items
	[Space]
	public					JobItemList						jobItemsDisplayed;
	public					JobItemScrollList				displayedItemsScrollList;

	// selected items
	[Space]
	public					JobItemList						jobItemsSelected;

	[Space]
	public					BoostItemList					boostItems;
	
	// UI panels
	[Space]
	public					RectTransform					startPanel;
	public 					RectTransform					familyPanel;
	public 					RectTransform					manualPanel;
	public 					RectTransform					creditsPanel;
	public 					RectTransform					administratorPanel;
	public 					RectTransform					choicesPanel;
	public 					RectTransform					computingPanel;
	public 					RectTransform					resultsPanel;
	public 					RectTransform					preResultsPanel;
	public 					RectTransform					coverPanel;
	public 					RectTransform					winsPanel;
	public 					RectTransform					itemsScrollRect;

	[Space]
	public					AudioSource						computingAudio;

	[Space]
	public					int								numberOfDisplayedItems = 20;
	public					float 							introDuration = 4.0f;
	[Space]
	public					List<IntroSentence>				introSentences;

	private 				Vector2							screenScaling;
	private					AudioSource 					audioSrc;
	/// <summary>
	/// Stays -1 until Start calls ChooseAdministrator; after that it is the index in adminList of
	/// the only active admin.
	/// </summary>
	private					int 							activeAdminIdx = -1;
	/// <summary>
	/// True until a choice button is pressed; decides whether a full selection opens choicesPanel
	/// or computes the result.
	/// </summary>
	private 				bool							firstPhase = true;
	/// <summary>
	/// Index into jobs.jobList of the job the player should reach; its gender flag also picks the
	/// display names used in ShowResults.
	/// </summary>
	private					int								targetJobIdx = -1;
	/// <summary>
	/// Set by the manual, credits and statistics handlers; OnBackToStartClicked hides it, so one of
	/// them must run first.
	/// </summary>
	private					RectTransform					activePanel;
	private 				Administrator[]					adminList;

	[System.Serializable]
	public class IntroSentence{
		public string preString;
		public string postString;
	}
	
	void Awake()
	{
		ChooseJobItems(numberOfDisplayedItems);
	}

	void Start () {
		// find AudioSource Component to play background Music
		audioSrc = PersistentElements.Instance.GetComponentInChildren<AudioSource>();
		// calculate screen scaling on initialization - note size of our game screen: 720 x 1280
		screenScaling = new Vector2(Screen.width / GameControl.referenceScreenWidth, Screen.height / GameControl.referenceScreenHeight);
	
		choicesPanel.gameObject.SetActive(false);
		resultsPanel.gameObject.SetActive(false);

		// Redraws until the name differs from the job stored last round, so jobList needs at least
		// two differently named jobs.
		targetJobIdx = Random.Range(0, jobs.jobList.Count);
		while(jobs.jobList[targetJobIdx].name == PersistentElements.Instance.GetLastJob())
		{
			targetJobIdx = Random.Range(0, jobs.jobList.Count);
		}
		PersistentElements.Instance.SetLastJob(jobs.jobList[targetJobIdx].name);

		// The Image at index 1 is also the one that ShowFamily zooms.
		familyPanel.GetComponentsInChildren<Image>()[1].sprite = jobs.jobList[targetJobIdx].introImage;

		int introIdx = Random.Range(0, introSentences.Count);
        familyPanel.GetComponentInChildren<Text>().text = introSentences[introIdx].preString;
		// The job name sits in a rich-text color tag between preString and postString, in the form
		// that matches the target's gender flag.
		if(jobs.jobList[targetJobIdx].femaleCharacter)
		{
            familyPanel.GetComponentInChildren<Text>().text += "<color=#DD472EFF>" + jobs.jobList[targetJobIdx].displayNameFemale + "</color>";
		}
		else
		{
            familyPanel.GetComponentInChildren<Text>().text += "<color=#DD472EFF>" + jobs.jobList[targetJobIdx].displayNameMale + "</color>";
		}
        familyPanel.GetComponentInChildren<Text>().text += introSentences[introIdx].postString;

		ChooseAdministrator();

		if (PersistentElements.Instance.firstInit)
		{
			// show start panel if first run after deploy
			startPanel.gameObject.SetActive(true);
			PersistentElements.Instance.firstInit = false;
		}
		else
		{
			// start intro animation
			StartCoroutine(ShowFamily());
		}		
	}

	void Update()
	{
		// Restarts the music whenever it stops while playAudio is on; ShowFamily switches
		// playAudio on.
		if(PersistentElements.Instance.playAudio)
		{
			if(!audioSrc.isPlaying)
				audioSrc.Play();
		}
	}

	public Vector2 GetScreenScaling()
	{
		return screenScaling;
	}

	/// <summary>
	/// Removing each pick from jobItems keeps later draws from repeating it; every Add and RemoveAt
	/// also notifies the lists' listener.
	/// </summary>
	private void ChooseJobItems(int numItems)
	{
		for(int i = 0; i < numItems; i ++)
		{
			int idx = Random.Range(0,jobItems.Count);
			jobItemsDisplayed.Add(jobItems[idx]);
			jobItems.RemoveAt(idx);
		}
	}

	private void ChooseAdministrator()
	{
		// Inactive admins are included so that a hidden one can be chosen and shown.
		adminList = administratorPanel.GetComponentsInChildren<Administrator>(true);

		if(firstPhase)
		{
			// choose any admin
			activeAdminIdx = Random.Range(0, adminList.Length);
		}
		else
		{
			// return item to pool:
			adminList[activeAdminIdx].ReturnBoostItemsToPool();

			// choose another administrator than previous one
			int newAdminIdx;
			// With a single admin the same index is accepted; otherwise the draw repeats until it
			// differs from the previous admin.
			do
			{
				newAdminIdx = Random.Range(0, adminList.Length);
			}while(adminList.Length > 1 && newAdminIdx == activeAdminIdx);
			activeAdminIdx = newAdminIdx;
		}

		// activate chosen admin
		for(int adminIdx = 0; adminIdx < adminList.Length; adminIdx ++)
		{
			// Only the chosen admin stays active; it takes its boost items from the shared pool
			// after the previous admin's items have gone back.
			if(adminIdx == activeAdminIdx)
				adminList[adminIdx].gameObject.SetActive(true);
			else
				adminList[adminIdx].gameObject.SetActive(false);
		}

		// setup boost bits
		adminList[activeAdminIdx].SetupBoostItemsFromPool(boostItems);
	}

	/// <summary>
	/// Only the selected list reaching exactly three items acts. Capping the displayed list at
	/// numberOfDisplayedItems - 3 blocks adding items to it until OnChangeItemButtonClicked raises
	/// the cap.
	/// </summary>
	public void OnJobItemListChanged(JobItemList jobItemList)
	{
		if(jobItemList == jobItemsSelected && jobItemList.Count == 3)
		{
			displayedItemsScrollList.maxNumItems = numberOfDisplayedItems - 3;
			if(firstPhase)
			{
				choicesPanel.gameObject.SetActive(true);
			}
			else
			{
				ComputeResults();
			}
		}
	}

	private void ComputeResults()
	{
		// find target job based on user input ///////////////////////////
		
		// compute mean t, b, k values of selected items
		int     	i, j;
		int     	resultJob = -1;
		float		minVal = float.PositiveInfinity;
		float		sign, dist;
		float		tTarget	= 0f;
		float		bTarget	= 0f;
		float		kTarget	= 0f;

		Administrator	admin = adminList[activeAdminIdx];
		for(i = 0; i < jobItemsSelected.Count; i ++)
		{
			tTarget += jobItemsSelected[i].t;
			bTarget += jobItemsSelected[i].b;
			kTarget += jobItemsSelected[i].k;
		}
		// Example: selected t values 2, 5 and 8 give a tTarget of 5.
		tTarget /= jobItemsSelected.Count;
		bTarget /= jobItemsSelected.Count;
		kTarget /= jobItemsSelected.Count;
		
		// find closest job on scale based on mean values
		for(i = 0; i < jobs.jobList.Count; i ++)
		{
			Job                         tmpJob = jobs.jobList[i];
			float                       tSelectedBoosted = tTarget;
			float                       bSelectedBoosted = bTarget;
			float                       kSelectedBoosted = kTarget;
			BoostItem                   tmpBoostItem;

			// boost selected values
			for(j = 0;  j < admin.BoostItemCount(); j ++)
			{
				tmpBoostItem = admin.GetBoostItem(j);
				if(IsJobBoosted(tmpJob, tmpBoostItem))
				{
					// Moves each value toward the job's value by at most the item's boost, never
					// past it. For example, tTarget 5, job t 8 and boostT 2 give dist -3 and sign
					// -1; dist is clamped to 2, so t becomes 7. Each further matching item pushes
					// from the value already boosted.
					dist = tSelectedBoosted - tmpJob.t;
					sign = dist < 0.0f ? -1f : 1f;
					dist = Mathf.Abs(dist);
					if(dist > tmpBoostItem.boostT)
					{
						dist = tmpBoostItem.boostT;
					}
					tSelectedBoosted -= sign * dist;

					dist = bSelectedBoosted - tmpJob.b;
					sign = dist < 0.0f ? -1f : 1f;
					dist = Mathf.Abs(dist);
					if(dist > tmpBoostItem.boostB)
					{
						dist = tmpBoostItem.boostB;
					}
					bSelectedBoosted -= sign * dist;

					dist = kSelectedBoosted - tmpJob.k;
					sign = dist < 0.0f ? -1f : 1f;
					dist = Mathf.Abs(dist);
					if(dist > tmpBoostItem.boostK)
					{
						dist = tmpBoostItem.boostK;
					}
					kSelectedBoosted -= sign * dist;

				}//boost job
			}//boostItems
			
			dist = DistL2(tSelectedBoosted, bSelectedBoosted, kSelectedBoosted, tmpJob.t, tmpJob.b, tmpJob.k);
			
			// Strict less-than keeps the earlier job on ties; with an empty jobList, resultJob
			// stays -1.
			if(dist < minVal)
			{
				minVal = dist;
				resultJob = i;
			}
		}
		
		// show results
		StartCoroutine(ShowResults(resultJob, minVal));
	}
	
	/// <summary>
	/// Shows the computing panel with cycling dots for about four seconds, writes the result and
	/// the tallies, then crossfades through a white cover from preResultsPanel to resultsPanel.
	/// </summary>
	IEnumerator ShowResults(int jobIdx, float jobDist)
	{
		float  		startTime = Time.time;
		float		dt = Time.time - startTime;

		int			nDots = 0;
		Text		progressText = computingPanel.GetComponentsInChildren<Text>()[1];
		computingPanel.gameObject.SetActive(true);
		computingAudio.PlayDelayed(0.4f);
		while(dt <= 4.0f)
		{
			string progressString = string.Empty;
			for(int i = 0; i < nDots; i ++)
			{
				if(i == 0)
					progressString += ".";
				else
				  progressString += " .";
			}
			progressText.text = progressString;
			yield return new WaitForSeconds(0.5f);
			// nDots cycles from 0 to 3, so the text goes from empty to one, two and three spaced
			// dots, changing every half second.
			nDots = (nDots + 1) % 4;
			dt = Time.time - startTime;
		}
		computingPanel.gameObject.SetActive(false);
		
		
		// set result texts
		float   fadeTime = 0.5f;
		Text[]	textElements = resultsPanel.GetComponentsInChildren<Text>();

		// The gender form follows the target job's character, not the result job's, so both jobs
		// are named for the same character.
		if(jobs.jobList[targetJobIdx].femaleCharacter)
		{
			textElements[1].text = jobs.jobList[jobIdx].displayNameFemale;
		}
		else
		{
			textElements[1].text = jobs.jobList[jobIdx].displayNameMale;
		}

		// result := user was correct
		if(jobIdx == targetJobIdx)
		{
			PersistentElements.Instance.nWins ++;
		}
		// result := user was wrong
		else
		{
			PersistentElements.Instance.nLosses ++;
		}
		
		resultsPanel.GetComponentsInChildren<Text>()[3].text = PersistentElements.Instance.nWins.ToString();
		resultsPanel.GetComponentsInChildren<Text>()[5].text = PersistentElements.Instance.nLosses.ToString();
		
		preResultsPanel.gameObject.SetActive(true);
		coverPanel.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		
		startTime = Time.time;
		dt = Time.time - startTime;
		while(dt <= fadeTime)
		{
			// The last loop step can stop short of full alpha, so the line after the loop sets it
			// to exactly 1; the fade-out below does the same toward 0.
			coverPanel.GetComponent<Image>().color = new Color(1f,1f,1f,dt / fadeTime);
			yield return new WaitForSeconds(0.033f);
			dt = Time.time - startTime;
		}
		
		coverPanel.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
		
		preResultsPanel.gameObject.SetActive(false);
		resultsPanel.gameObject.SetActive(true);
		
		startTime = Time.time;
		dt = Time.time - startTime;
		while(dt <= fadeTime)
		{
			coverPanel.GetComponent<Image>().color = new Color(1f,1f,1f,1f - dt / fadeTime);
			yield return new WaitForSeconds(0.033f);
			dt = Time.time - startTime;
		}
		
		coverPanel.GetComponent<Image>().color = new Color(1f,1f,1f,0f);
		coverPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses an exact, case-sensitive match of the job's name against boostedJobs and stops at the
	/// first hit.
	/// </summary>
	bool IsJobBoosted(Job job, BoostItem boostItem)
	{
		bool isJobBoosted = false;
		for(int i = 0; i < boostItem.boostedJobs.Count && !isJobBoosted; i ++)
		{
			if(job.name == boostItem.boostedJobs[i])
			{
				isJobBoosted = true;
			}
		}
		return isJobBoosted;
	}

	/// <summary>
	/// Euclidean distance in t, b, k space; for example, (7, 5, 5) to (8, 5, 5) gives 1.
	/// </summary>
	private float DistL2(float t1, float b1, float k1, float t2, float b2, float k2)
	{
		return Mathf.Sqrt((t1-t2)*(t1-t2) + (b1-b2)*(b1-b2) + (k1-k2)*(k1-k2));
	}

	IEnumerator ShowFamily()
	{
		startPanel.gameObject.SetActive(false);
		familyPanel.gameObject.SetActive(true);
		
		float startTime = Time.time;
		float dt = Time.time - startTime;

		RectTransform familyImageTrafo = familyPanel.GetComponentsInChildren<Image>()[1].rectTransform;
		Vector3 baseScale = familyImageTrafo.localScale;
        
        // Turning playAudio on lets Update start the background music from the intro onward.
        if(PersistentElements.Instance.playAudio == false)
        {
            PersistentElements.Instance.playAudio = true;
        }

        while(dt <= introDuration)
        {
            yield return new WaitForSeconds(0.033f);
            // Over the first 80% of introDuration the zoom eases in and out from 1x to 2x, then
            // holds at 2x. With introDuration 4 and dt 1.6, fadeFrac is 0.5, which is squared to
            // 0.25 and doubled to 0.5, giving a scale of 1.5x.
            float fadeFrac = dt / (introDuration - 0.2f * introDuration);
            if(fadeFrac <= 0.5f)
            {
                fadeFrac = fadeFrac * fadeFrac;
            }
            else if(fadeFrac < 1.0f)
            {
                fadeFrac = 0.25f + (0.25f - (1.0f - fadeFrac) * (1.0f - fadeFrac));
            }
            else 
            {
                fadeFrac = 0.5f;
            }
            fadeFrac *= 2.0f;
            familyImageTrafo.localScale = baseScale * (1.0f + fadeFrac);
            dt = Time.time - startTime;
        }
        
        familyPanel.gameObject.SetActive(false);
        familyImageTrafo.localScale = baseScale;
	}

	/// <summary>
	/// Raises the volume from 0.05 by 0.025 every 0.04 s, so it takes about 38 steps, roughly 1.5
	/// s, to reach full volume.
	/// </summary>
	IEnumerator FadeInAudio()
	{
		audioSrc.volume = 0.05f;
		audioSrc.Play();
		while(audioSrc.volume < 1.0f)
		{
			yield return new WaitForSeconds(0.04f);
			audioSrc.volume += 0.025f;
		}
	}

	/// <summary>
	/// Raising the displayed list's cap to numberOfDisplayedItems - 2 lets one selected item go
	/// back. Choosing a replacement brings the selection to three again, and with firstPhase false
	/// that computes the result.
	/// </summary>
	public void OnChangeItemButtonClicked()
	{
		firstPhase = false;
		choicesPanel.gameObject.SetActive(false);
		displayedItemsScrollList.maxNumItems = numberOfDisplayedItems - 2;
	}

	/// <summary>
	/// The new admin receives fresh boost items before its sounds play; the 3 s delay equals
	/// AdminSoundsPlayer's default totalSoundTime.
	/// </summary>
	public void OnChangeBetreuerButtonClicked()
	{
		choicesPanel.gameObject.SetActive(false);
		firstPhase = false;
		ChooseAdministrator();

		// play admin sounds (click, typing, voice)
		AdminSoundsPlayer soundPlayer = adminList[activeAdminIdx].GetComponentInChildren<AdminSoundsPlayer>();
		if(soundPlayer != null)
			soundPlayer.PlayAdminSounds();

		// delay local calc of result, so new administrator sound can finish
		StartCoroutine(DelayComputeResults(3.0f));
	}

	private IEnumerator DelayComputeResults(float delaySeconds)
	{
		yield return new WaitForSeconds(delaySeconds);
		ComputeResults();
	}

	public void OnNoChangeButtonClicked()
	{
		firstPhase = false;
		choicesPanel.gameObject.SetActive(false);
		ComputeResults();
	}

	// do everything like at fresh start, except for the games intro
	public void OnRestartClicked()
	{
		// reload scene as well (w/o intro and optional manual)
		SceneManager.LoadSceneAsync("Arbeitsamt");
	}

	/// <summary>
	/// Start reads firstInit, so setting it here makes the reloaded scene show the start panel
	/// rather than the intro.
	/// </summary>
	public void OnRestartToStartClicked()
	{
		PersistentElements.Instance.firstInit = true;
		SceneManager.LoadSceneAsync("Arbeitsamt");
	}

	/// <summary>
	/// ShowFamily hides the start panel itself before playing the intro.
	/// </summary>
	public void OnStartClicked()
	{
		StartCoroutine(ShowFamily());
	}

	public void OnManualClicked()
	{
		startPanel.gameObject.SetActive(false);
		manualPanel.gameObject.SetActive(true);
		activePanel = manualPanel;
	}

	public void OnCreditsClicked()
	{
		startPanel.gameObject.SetActive(false);
		creditsPanel.gameObject.SetActive(true);
		activePanel = creditsPanel;
	}

	public void OnStatisticsClicked()
	{
		startPanel.gameObject.SetActive(false);
				
		winsPanel.GetComponentsInChildren<Text>()[3].text = PersistentElements.Instance.nWins.ToString();
		winsPanel.GetComponentsInChildren<Text>()[5].text = PersistentElements.Instance.nLosses.ToString();
		winsPanel.gameObject.SetActive(true);
		activePanel = winsPanel;
	}

	public void OnBackToStartClicked()
	{
		activePanel.gameObject.SetActive(false);
		startPanel.gameObject.SetActive(true);
	}
	
	public void OnQuitClicked()
	{
		// in ed mode quit wont work:
		Application.Quit();
	}
}
