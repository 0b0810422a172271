using UnityEngine;

/// <summary>
/// Plain data holder for rival race state; no logic here.
/// </summary>
public class Rival : MonoBehaviour {

    public bool finished;
    public int lapCount;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
