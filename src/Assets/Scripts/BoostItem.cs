/*
 * Serializable boost item: icon, on-wall flag, t, b and k boosts of 0 to 2 each, and the names of
 * the jobs it boosts.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BoostItem{
	public			string							name;
	public			Sprite							icon;
	public			bool							isOnWall;

	[Range(0,2)]	public int						boostT;
	[Range(0,2)]	public int						boostB;
	[Range(0,2)]	public int						boostK;
	public			List<string>					boostedJobs;
}
