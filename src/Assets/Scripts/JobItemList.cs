/*
 * Wraps a list of job items and, after every Add or RemoveAt, calls OnJobItemListChanged on the
 * assigned GameControl.
 */
using System.Collections.Generic;
using UnityEngine;

public class JobItemList : MonoBehaviour {

	public GameControl changeListener;
	public List<JobItem> jobItemList;

	public JobItemList()
	{
		jobItemList = new List<JobItem>(3);
	}

	public JobItem this[int i]
	{
		get
		{
			return jobItemList[i];
		}
		set
		{
			jobItemList[i] = value;
		}
	}
 
	public int Count
	{
		get
		{
			return jobItemList.Count;
		}
	}
 
	public void Add(JobItem item)
	{
		jobItemList.Add(item);
		// Unity's bool conversion skips the notification when no listener is set or the listener
		// has been destroyed.
		if(changeListener)
		{
			changeListener.OnJobItemListChanged(this);
		}
	}
 
	public void RemoveAt(int idx)
	{
		jobItemList.RemoveAt(idx);
		if(changeListener)
		{
			changeListener.OnJobItemListChanged(this);
		}
	}
}
