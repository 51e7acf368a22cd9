/*
 * Serializable job data edited in the Inspector: three 0–10 stats t, b, k, intro content, and
 * male/female display names.
 */
using UnityEngine;

[System.Serializable]
public class Job{
    public string name;
    [Range(0, 10)]
    public int t;
    [Range(0, 10)]
    public int b;
    [Range(0, 10)]
    public int k;

    public Sprite introImage;
    public string introText;

    public string displayNameMale;
    public string displayNameFemale;
    public bool femaleCharacter;
}
