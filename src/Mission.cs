using UnityEngine;

/// <summary>
/// A race track with the points a race needs: spawn points (0 is the player's), checkpoints
/// (from Track), progress points for the standings and citizen spawn points.
/// </summary>
public class Mission : Track
{
    public Transform[] spawnPoint;
    public Transform[] progressPoints;
    public Transform[] sitizenSpawnPoints;
}
