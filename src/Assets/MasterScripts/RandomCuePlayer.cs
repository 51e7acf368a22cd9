/*
 * Plays short segments of one AudioSource clip, each cue giving a start time and length in
 * seconds. Start picks a random first cue. Each play seeks to the cue start, plays for its length,
 * stops, and only then picks the next cue at random, so GetNextCueLength reports the cue that will
 * actually play next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomCuePlayer : MonoBehaviour {
    [System.Serializable]
    public class CueInfo {

        public float cueStart;
        public float cueLength;
    }

    public List<CueInfo> cues;

    AudioSource audioSrc;

    int nextCueIdx;
    void Start() {
        audioSrc = GetComponent<AudioSource>();
        nextCueIdx = Random.Range(0, cues.Count);
    }

    public void PlayNextCueDelayed(float delay) {
        StartCoroutine(PlayCueDelayed(cues[nextCueIdx].cueStart, cues[nextCueIdx].cueLength, delay));

    }


    public void PlayNextCue() {

        StartCoroutine(PlayCue(cues[nextCueIdx].cueStart, cues[nextCueIdx].cueLength));
        
    }

    public float GetNextCueLength(){
        return cues[nextCueIdx].cueLength;
    }

    IEnumerator PlayCueDelayed(float cueStart, float cueLength,float delay){

        yield return new WaitForSeconds(delay);
         // The busy check runs after the delay; if the source is still playing, the request is
         // dropped, not queued, and the next cue index stays the same.
         if (!audioSrc.isPlaying) {
            audioSrc.time = cueStart;
            audioSrc.Play();
            yield return new WaitForSeconds(cueLength);
            audioSrc.Stop();

            nextCueIdx = Random.Range(0, cues.Count);
        }
    }

    IEnumerator PlayCue(float cueStart, float cueLength) {

        if (!audioSrc.isPlaying) {
            audioSrc.time = cueStart;
            audioSrc.Play();
            yield return new WaitForSeconds(cueLength);
            audioSrc.Stop();

            nextCueIdx = Random.Range(0, cues.Count);
        }

    }

    
}
