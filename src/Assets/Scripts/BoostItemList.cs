/*
 * Keeps a list of boost items together with two index lists that record which positions hold
 * on-wall items and which hold the others, so callers can draw from either group by position.
 * Awake builds the index lists from the list's existing entries. Add and RemoveAt keep the index
 * lists in step: RemoveAt drops the removed index and shifts every higher index down by one.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostItemList : MonoBehaviour {

	public List<BoostItem> boostItemList;
	private List<int> onWallIndices;
	private List<int> notOnWallIndices;

	private BoostItemList()
	{		
		boostItemList = new List<BoostItem>();
		onWallIndices = new List<int>();
		notOnWallIndices = new List<int>();
	}
	
	public BoostItemList(int capacity)
	{		
		boostItemList = new List<BoostItem>(capacity);
		onWallIndices = new List<int>();
		notOnWallIndices = new List<int>();
	}

	public void Awake()
	{
		// set up index arrays for items on wall and not on wall
		for(int i = 0; i < boostItemList.Count; i ++)
		{
			if(boostItemList[i].isOnWall)
			{
				onWallIndices.Add(i);
			}
			else
			{
				notOnWallIndices.Add(i);
			}
		}
	}

	public BoostItem this[int i]
	{
		get
		{
			return boostItemList[i];
		}
		set
		{
			boostItemList[i] = value;
		}
	}

	public int Count
	{
		get
		{
			return boostItemList.Count;
		}
	}

	public int CountOnWall()
	{
		return onWallIndices.Count;
	}

	public int CountNotOnWall()
	{
		return notOnWallIndices.Count;
	}

	public BoostItem GetOnWallBoostItem(int onWallIdx)
	{
		if(onWallIdx < onWallIndices.Count)
		{
			return boostItemList[onWallIndices[onWallIdx]];
		}
		else
			return null;
	}

	public BoostItem GetNotOnWallBoostItem(int notOnWallIdx)
	{
		if(notOnWallIdx < notOnWallIndices.Count)
		{
			return boostItemList[notOnWallIndices[notOnWallIdx]];
		}
		else
			return null;
	}
	
	/// <summary>
	/// Maps a position within the on-wall group to its index in the full list, or returns -1 when
	/// the position is at or past the group's end.
	/// </summary>
	public int GetIdxOfOnWallBoostItem(int onWallIdx)
	{
		if(onWallIdx < onWallIndices.Count)
		{
			return onWallIndices[onWallIdx];    
		}
		else
			return -1;
	}
	
	public int GetIdxOfNotOnWallBoostItem(int notOnWallIdx)
	{
		if(notOnWallIdx < notOnWallIndices.Count)
		{
			return notOnWallIndices[notOnWallIdx];
		}
		else
			return -1;
	}

	/// <summary>
	/// After appending, the new item's index is Count - 1, and that index goes into the group
	/// matching its on-wall flag.
	/// </summary>
	public void Add(BoostItem item)
	{
		boostItemList.Add(item);
		if(item.isOnWall)
		{
			onWallIndices.Add(boostItemList.Count - 1);
		}
		else
		{
			notOnWallIndices.Add(boostItemList.Count - 1);
		}
	}

	public void RemoveAt(int idx)
	{
		boostItemList.RemoveAt(idx);

		// iterate over index array to remove idx and to shift down indices
		for(int i = 0; i < onWallIndices.Count;)
		{
			// Example: with onWallIndices [0, 2, 5], RemoveAt(2) drops the 2 and shifts 5 to 4,
			// giving [0, 4]. The counter i only advances when no entry was removed at that
			// position.
			if(onWallIndices[i] == idx)
			{
				onWallIndices.RemoveAt(i);
			}
			else
			{
				if(onWallIndices[i] > idx)
				{
					onWallIndices[i] --;
				}
				i ++;
			}
		}

		for(int i = 0; i < notOnWallIndices.Count;)
		{
			if(notOnWallIndices[i] == idx)
			{
				notOnWallIndices.RemoveAt(i);
			}
			else
			{
				if(notOnWallIndices[i] > idx)
				{
					notOnWallIndices[i] --;
				}
				i ++;
			}
		}
	}
}
