/*
 * Places numberOfObjects empty child objects evenly on a flat circle of the given radius around
 * this object. Spawn first destroys the set held in objects, so repeated calls replace the ring
 * rather than add to it. The Set overloads only change the count used by the next Spawn.
 * GameObjectArray wraps an array of objects so it can be serialized.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircleSpawn : MonoBehaviour, ILimitedObject
{
    List<GameObject> objects = new List<GameObject>();

    public int numberOfObjects = 20;
    public float radius = 5f;

    public List<GameObject> listObj
    {
        get{return objects;}
        set{objects = value;}
    }

    public void Set()
    {
        numberOfObjects = 20;
    }

    public void Set(int _count)
    {
        numberOfObjects = _count;
    }

    public void ClearSet()
    {
        numberOfObjects = 0;
    }

    public void Spawn(int _count)
    {
        Set(_count);
        Spawn();
    }

    public void ClearSpawn()
    {
        foreach (GameObject go in objects)
        {
            DestroyImmediate(go);
        }

        objects.Clear();
    }

    [ContextMenu("Spawn")]
    public void Spawn()
    {
        ClearSpawn();

        // This is a template for Instantiate and is destroyed after the loop.
        GameObject sp = new GameObject();

        for (int i = 0; i < numberOfObjects; i++)
        {
            // With 20 objects, point i sits at i * 18 degrees, so point5 lands at (0, 0, radius)
            // from the center.
            float angle = i * Mathf.PI * 2f / numberOfObjects;
            Vector3 pos = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
            GameObject point = Instantiate(sp, transform.position + pos, Quaternion.identity);
            objects.Add(point);
            point.name = "point" + i;
            Transform pointTransform = point.transform;
            pointTransform.parent = transform;
            // Every point faces the same spot, radius units along -X from the center.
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
