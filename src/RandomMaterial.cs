/*
 * On Awake, assigns one randomly chosen entry of materials to every renderer in this object and
 * its children. These are MeshRenderers, or SkinnedMeshRenderers when isNeedFindSkinnedMesh is
 * set.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
    public bool isNeedFindSkinnedMesh;
    public Material[] materials;

    MeshRenderer[] meshs;
    SkinnedMeshRenderer[] skinnedMeshs;

    void Awake()
    {
        if (!isNeedFindSkinnedMesh)
        {
            meshs = GetComponentsInChildren<MeshRenderer>();

            // Integer Random.Range excludes the upper bound, so _tempId is 0..Length-1. One pick
            // is shared by all renderers.
            int _tempId = Random.Range(0, materials.Length);

            for (int i = 0; i < meshs.Length; i++)
            {
                meshs[i].sharedMaterial = materials[_tempId];
            }
        }
        else
        {

            skinnedMeshs = GetComponentsInChildren<SkinnedMeshRenderer>();

            int _tempId = Random.Range(0, materials.Length);

            for (int i = 0; i < skinnedMeshs.Length; i++)
            {
                skinnedMeshs[i].sharedMaterial = materials[_tempId];
            }
        }
    }
}
