using UnityEngine;

public class PersistentElements : MonoBehaviour {

    [HideInInspector]
    public bool playAudio;

    [HideInInspector]
    public int nWins;
    [HideInInspector]
    public int nLosses;
    [HideInInspector]
    public string lastJob =  "NONE";

    //We need to know when the first initalization happenst, to display special events like the backstory
    [HideInInspector]
    public bool firstInit = true;

    public static PersistentElements Instance { get; private set; }

    void Awake(){
        DontDestroyOnLoad(this);
        // DontDestroyOnLoad runs first. So when a scene load brings in a second copy, the newcomer
        // finds the survivor and destroys itself, and Instance keeps pointing at the original.
        if(FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    public string GetLastJob(){
        return lastJob;
    }
    public void SetLastJob(string jobname){
        this.lastJob = jobname;
    }

}
