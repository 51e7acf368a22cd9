/*
 * Serializable job item with an icon and t, b and k scores from 0 to 10.
 */
using UnityEngine;

[System.Serializable]
public class JobItem
{	
	public 						string				name;
	public						Sprite				icon;
	[Range(0,10)]
	public		 				int					t;
	[Range(0,10)]
	public		 				int					b;
	[Range(0,10)]
	public		 				int					k;

}
