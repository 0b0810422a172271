using UnityEngine;

/// <summary>
/// Holds spawn points, rival waypoints and checkpoints for one track.
/// </summary>
public class Track : MonoBehaviour
{
    public Transform playerSpawnPoint;
    public Transform rivalSpawnPoint;

    public Transform[] rivalWaypoints;
    public Transform[] checkPoints;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
