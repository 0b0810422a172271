using UnityEngine;

public class PlayerInfo : MonoBehaviour {

    /// <summary>
    /// Plain data holder; nothing in this class uses this value.
    /// </summary>
    public int checkPointsCount;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
