using System.Collections.Generic;
using UnityEngine;

public class CircleSpawn : MonoBehaviour
{
    List<GameObject> objects = new List<GameObject>();

    public int numberOfObjects = 20;
    public float radius = 5f;

    [ContextMenu("Spawn")]
    void Spawn()
    {
        foreach (GameObject go in objects)
        {
            DestroyImmediate(go);
        }

        objects.Clear();

        GameObject sp = new GameObject();

        for (int i = 0; i < numberOfObjects; i++)
        {
            float angle = i * Mathf.PI * 2f / numberOfObjects;
            Vector3 pos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
            GameObject point = Instantiate(sp, pos, Quaternion.identity);
            objects.Add(point);
            point.name = "point" + i;
            Transform pointTransform = point.transform;
            pointTransform.parent = transform;
            pointTransform.LookAt(transform.position - Vector3.right * radius);
        }

        DestroyImmediate(sp);
    }
}

[System.Serializable]
public class GameObjectArray
{
    public GameObject[] objects;
}
