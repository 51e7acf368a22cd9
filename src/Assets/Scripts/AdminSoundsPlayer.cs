/*
 * Starts the next admin-sound cue and the next mouse-click cue after random delays, chosen so each
 * cue, if it fits, ends within totalSoundTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdminSoundsPlayer : MonoBehaviour {

	public RandomCuePlayer adminSounds;
	public RandomCuePlayer mouseClicks;
	float adminSoundStart;
	float mouseClickStart;

	public float totalSoundTime = 3.0f; //sec

	public void PlayAdminSounds()
	{
		adminSounds.PlayNextCueDelayed(Random.Range(0.0f, totalSoundTime - adminSounds.GetNextCueLength()));
		mouseClicks.PlayNextCueDelayed(Random.Range(0.0f, totalSoundTime - mouseClicks.GetNextCueLength()));
	}
}
