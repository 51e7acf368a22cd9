/*
 * Shows a JobItemList as pooled buttons and moves an item to a paired scroll list when its button
 * is clicked. It keeps running means of t, b and k for each list and pushes them to an optional
 * StatsPanel. A transfer first tries to add to the other list, which fails when that list is at
 * its maxNumItems limit; only after a successful add is the item removed here and both displays
 * rebuilt. Lists with a positive hideTime deactivate themselves that long after their last change.
 */
using System.Collections;
using UnityEngine;

public class JobItemScrollList : MonoBehaviour
{
	// drag and drop target
	public  	JobItemScrollList			otherItemScrollList;

	public 		SimpleObjectPool			buttonObjectPool;
	public 		JobItemList					jobItemList;

	private 	Transform					thisTranform; 
	private		float						tMean;
	private		float						bMean;
	private		float						kMean;
	private		StatsPanel					statsPanel;
	private		float						lastChangeTime;

	public		float						hideTime = -1.0f; // -1 := deactivated
	public		int							maxNumItems = -1; // -1: no limit 
	
	void Awake()
	{
		thisTranform = gameObject.GetComponent<Transform>();

		// running means of the items the list already holds
		for(int i = 0; i < jobItemList.Count; i++)
		{
			// Each item adds its value divided by Count, so t values 2 and 4 give a tMean of 1 + 2
			// = 3.
			tMean += 1.0f / jobItemList.Count * jobItemList[i].t;
			bMean += 1.0f / jobItemList.Count * jobItemList[i].b;
			kMean += 1.0f / jobItemList.Count * jobItemList[i].k;
		}
	}

	void Start()
	{
		RefreshDisplay();
	}

	private void RefreshDisplay()
	{
		RemoveButtons();
		AddButtons();
	}

	public void SetStatsPanel(StatsPanel p)
	{
		statsPanel = p;
		statsPanel.updateStats(tMean, bMean, kMean);
	}


	private void RemoveButtons()
	{
		// The loop ends only as returned buttons leave this transform, since GetChild(0) takes
		// whatever child is currently first.
		while(thisTranform.childCount > 0)
		{
			GameObject childObj = transform.GetChild(0).gameObject;
			buttonObjectPool.ReturnObject(childObj);
		}
	}

	private void AddButtons()
	{
		for(int i = 0; i < jobItemList.Count; i++)
		{
			JobItem item = jobItemList[i];
            
			GameObject newButton = buttonObjectPool.GetObject();
			newButton.transform.SetParent(thisTranform);

			JobItemButton jobItemButton = newButton.GetComponent<JobItemButton>();
			jobItemButton.Setup(item, this, i);

		}			
	}

	public void TryTransferItemToOtherScrollList(JobItem item)
	{
		if(AddItem(item, otherItemScrollList))
		{
			RemoveItem(item, this);
			RefreshDisplay();
			otherItemScrollList.RefreshDisplay();
		}		
	}

	private bool AddItem(JobItem itemToAdd, JobItemScrollList itemScrollList)
	{
		if(itemScrollList.maxNumItems < 0 || (itemScrollList.jobItemList.Count < itemScrollList.maxNumItems))
		{
			// Reactivates the target list in case DoHide has turned it off.
			itemScrollList.gameObject.SetActive(true);
			itemScrollList.jobItemList.Add(itemToAdd);
			// Incremental mean: an old mean of 3 over 2 items plus a new t of 6 gives (6 + 2 * 3)
			// / 3 = 4.
			itemScrollList.tMean = 1.0f / itemScrollList.jobItemList.Count * 
				(itemToAdd.t + (itemScrollList.jobItemList.Count - 1) * itemScrollList.tMean);
			itemScrollList.bMean = 1.0f / itemScrollList.jobItemList.Count * 
				(itemToAdd.b + (itemScrollList.jobItemList.Count - 1) * itemScrollList.bMean);
			itemScrollList.kMean = 1.0f / itemScrollList.jobItemList.Count * 
				(itemToAdd.k + (itemScrollList.jobItemList.Count - 1) * itemScrollList.kMean);

			if(itemScrollList.statsPanel != null)
			   itemScrollList.statsPanel.updateStats(itemScrollList.tMean, itemScrollList.bMean, itemScrollList.kMean);
			
			itemScrollList.lastChangeTime = Time.time;
			itemScrollList.Hide();

			return true;
		}

		return false;
	}

	private void RemoveItem(JobItem itemToRemove, JobItemScrollList itemScrollList)
	{
		// Walks backwards so RemoveAt skips no entries, removing every reference-equal occurrence
		// and updating the means each time.
		for(int i = itemScrollList.jobItemList.Count - 1; i >= 0; i--)
		{
			if(itemScrollList.jobItemList[i] == itemToRemove)
			{
				itemScrollList.jobItemList.RemoveAt(i);

				if(itemScrollList.jobItemList.Count > 0)
				{
					// Reverses the incremental mean: a mean of 4 over 3 items minus a t of 6 gives
					// (-6 + 3 * 4) / 2 = 3. A list that becomes empty resets to 0.
					itemScrollList.tMean = 1.0f / itemScrollList.jobItemList.Count * 
						(-itemToRemove.t + (itemScrollList.jobItemList.Count + 1) * itemScrollList.tMean);
					itemScrollList.bMean = 1.0f / itemScrollList.jobItemList.Count * 
						(-itemToRemove.b + (itemScrollList.jobItemList.Count + 1) * itemScrollList.bMean);
					itemScrollList.kMean = 1.0f / itemScrollList.jobItemList.Count * 
						(-itemToRemove.k + (itemScrollList.jobItemList.Count + 1) * itemScrollList.kMean);
				}
				else
				{
					itemScrollList.tMean = 0.0f;
					itemScrollList.bMean = 0.0f;
					itemScrollList.kMean = 0.0f;
				}

				if(itemScrollList.statsPanel != null)
				   itemScrollList.statsPanel.updateStats(itemScrollList.tMean, itemScrollList.bMean, itemScrollList.kMean);

				itemScrollList.lastChangeTime = Time.time;
				itemScrollList.Hide();
			}
		}
	}

	private void Hide()
	{
		if(hideTime > 0.0f)
		{
			StartCoroutine(DoHide());
		}
	}

	private IEnumerator DoHide()
	{
		// Each change moves lastChangeTime forward, and the loop keeps waiting until hideTime
		// seconds have passed since the latest change, so coroutines started by rapid changes all
		// deactivate at about the same moment.
		float dt = Time.time - lastChangeTime;

		do 
		{
			yield return new WaitForSeconds(hideTime - dt);
			dt = Time.time - lastChangeTime;
		}
		while(dt < hideTime);

		gameObject.SetActive(false);
	}
}
