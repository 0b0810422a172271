/*
 * On Start, sets the filter's mesh to the player's selected car index, or to a random entry for
 * non-player objects.
 */
using UnityEngine;

public class RandomMesh : MonoBehaviour
{
    public bool isPlayer;
    public MeshFilter meshFilter;
    public Mesh[] meshs;

    // Use this for initialization
    void Start()
    {
        if (isPlayer)
        {
            meshFilter.sharedMesh = meshs[PlayerData.currentCar];
            return;
        }
        meshFilter.sharedMesh = meshs[Random.Range(0, meshs.Length)];
    }
}
