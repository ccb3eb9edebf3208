/*
 * Creates call dots at each caller's spawn point and aims them at that caller's first hole. Start
 * builds both caller lookups from the inspector arrays, so SpawnDot works only after Start has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

public class DotSpawner : MonoBehaviour {

	[SerializeField]
	public GameObject callDotPrefab;

	[SerializeField]
	public Dictionary<CallerEnum, Transform> spawnPoints;

	[SerializeField]
	public Dictionary<CallerEnum, Connector_Hole> initialHoles;

    public Transform[] spawnTFs;
    public Connector_Hole[] initHoles;

    // Start is called before the first frame update
    void Start() {
		// Array order is fixed: indices 0 to 4 map to the five callers, so both arrays need at
		// least five entries.
		spawnPoints = new Dictionary<CallerEnum, Transform>() {
			{CallerEnum.REAGAN, spawnTFs[0]},
			{CallerEnum.LINCOLN, spawnTFs[1]},
			{CallerEnum.JFK, spawnTFs[2]},
			{CallerEnum.NIXON, spawnTFs[3]},
			{CallerEnum.ROOSEVELT, spawnTFs[4]},
		};
		initialHoles = new Dictionary<CallerEnum, Connector_Hole>() {
			{CallerEnum.REAGAN, initHoles[0]},
			{CallerEnum.LINCOLN, initHoles[1]},
			{CallerEnum.JFK, initHoles[2]},
			{CallerEnum.NIXON, initHoles[3]},
			{CallerEnum.ROOSEVELT, initHoles[4]},
		};
	}

    // Update is called once per frame
    void Update() {
        
    }

	public GameObject SpawnDot(CallerEnum caller) {
		GameObject dot = Instantiate(callDotPrefab, spawnPoints[caller].position, new Quaternion());
		CallDot dotScript = dot.GetComponent<CallDot>();

        // Because fromHole is null, the dot's first arrival at this hole sends it on to the hole's
        // paired hole, if it has one.
        dotScript.destHole = initialHoles[caller];
        dotScript.fromHole = null;

        return dot;
    }
}
