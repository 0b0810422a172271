/*
 * Replaces this object's SkinnedMeshRenderer with a MeshRenderer and MeshFilter that keep its mesh
 * and material, run from the context menu.
 */
using UnityEngine;

public class ChangeMeshRenderer : MonoBehaviour
{
    [ContextMenu("ChangeToMeshRenderer")]
    public void ChangeToMeshRenderer()
    {
        Mesh mesh = GetComponent<SkinnedMeshRenderer>().sharedMesh;
        Material material = GetComponent<SkinnedMeshRenderer>().material;

        // The mesh and material are read first because they are lost once the skinned renderer is
        // destroyed.
        DestroyImmediate(GetComponent<SkinnedMeshRenderer>());

        gameObject.AddComponent<MeshRenderer>().material = material;
        gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
    }
}
