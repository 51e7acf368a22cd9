/*
 * Holds an Inspector-assigned list of Job entries on a scene component.
 */
using System.Collections.Generic;
using UnityEngine;

public class JobList : MonoBehaviour {
    public List<Job> jobList;
}
