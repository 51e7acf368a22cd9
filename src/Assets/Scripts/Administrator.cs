/*
 * Draws boost items at random from a shared BoostItemList pool into this admin's placeholders and
 * hands them back later. Awake collects the placeholders, inactive ones included.
 * SetupBoostItemsFromPool ignores a null pool. Otherwise it first returns the items taken from any
 * earlier pool. Then, for each placeholder, it takes one item whose on-wall flag matches, shows
 * its icon and removes it from the pool. ReturnBoostItemsToPool moves every held item back.
 */
using UnityEngine;
using UnityEngine.UI;


public class Administrator : MonoBehaviour {

	private					BoostItemPlaceholder[]			boostItemPlaceholders;
	private					BoostItemList					boostItems;
	private					BoostItemList					boostItemsOriginPool;

	void Awake()
	{
		boostItemPlaceholders = GetComponentsInChildren<BoostItemPlaceholder>(true);
		boostItems = new BoostItemList(boostItemPlaceholders.Length);
	}

	public int BoostItemPlaceholderCount()
	{
		return boostItemPlaceholders.Length;
	}

	public int BoostItemCount()
	{
		return boostItems.Count;
	}

	public BoostItem GetBoostItem(int idx)
	{
		if(idx < 0 || idx >= boostItems.Count)
			return null;
		else
			return boostItems[idx];
	}

	public void SetupBoostItemsFromPool(BoostItemList boostItemPool)
	{
		if(boostItemPool != null)
		{
			if(boostItemsOriginPool != null)
			{
				ReturnBoostItemsToPool();
			}
			boostItemsOriginPool = boostItemPool;

			if(boostItemPlaceholders == null)
			print("boost item placesholders list is null ");
			if(boostItemPool == null)
				print("boost item list is null ");
			for(int i = 0; i < boostItemPlaceholders.Length && boostItemPool.Count > 0; i ++)
			{
				int boostIdx;

				if(boostItemPlaceholders[i].isOnWall)
				{
					// With no on-wall items left, Random.Range(0, 0) gives 0 and the lookup
					// returns -1, so this placeholder stays empty.
					boostIdx = Random.Range(0, boostItemPool.CountOnWall());
					boostIdx = boostItemPool.GetIdxOfOnWallBoostItem(boostIdx);
				}
				else
				{
					boostIdx = Random.Range(0, boostItemPool.CountNotOnWall());
					boostIdx = boostItemPool.GetIdxOfNotOnWallBoostItem(boostIdx);
				}
				// no item left in the pool for this placeholder
				if(boostIdx < 0)
					continue;
				boostItemPlaceholders[i].boostItemImage.sprite = boostItemPool[boostIdx].icon;
				boostItems.Add(boostItemPool[boostIdx]);
				boostItemPool.RemoveAt(boostIdx);
			}
		}
	}
	
	public void ReturnBoostItemsToPool()
	{
		while(boostItems.Count > 0)
		{
			boostItemsOriginPool.Add(boostItems[0]);
			boostItems.RemoveAt(0);
		}
		// Clearing the reference stops a later SetupBoostItemsFromPool from returning items to
		// this pool a second time.
		boostItemsOriginPool = null;
	}
}
