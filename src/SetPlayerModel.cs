/*
 * Keeps only the model at modelId active and caches its DamageParticlePlace transform and
 * VehicleWheelsInfo for other code. Next and previous wrap around at the array ends.
 */
using UnityEngine;

public class SetPlayerModel : MonoBehaviour
{
    public GameObject[] models;
    public int modelId = 0;

    [HideInInspector]
    public Transform damageParticlePlace;

    [HideInInspector]
    public VehicleWheelsInfo wheelsInfo;

    [ContextMenu("SetModel")]
    public void SetModel()
    {
        // An id at or past the end leaves the active model and cached references unchanged.
        if (modelId < models.Length)
        {
            for (int i = 0; i < models.Length; i++)
            {
                models[i].SetActive(false);
            }

            models[modelId].SetActive(true);
            // The chosen model needs a DamageParticlePlace on itself or a child.
            damageParticlePlace = models[modelId].GetComponentInChildren<DamageParticlePlace>().transform;
            wheelsInfo = models[modelId].GetComponent<VehicleWheelsInfo>();
        }
    }

    public void SetModel(int id)
    {
        modelId = id;
        SetModel();
    }

    [ContextMenu("SetNextModel")]
    public void SetNextModel()
    {
        AddModelId(1);
    }

    [ContextMenu("SetPrevModel")]
    public void SetPrevModel()
    {
        AddModelId(-1);
    }

    private void AddModelId(int value)
    {
        modelId += value;
        // With 4 models, next from 3 gives 0 and previous from 0 gives 3.
        if (modelId > models.Length-1)
        {
            modelId = 0;
        }
        else if (modelId < 0)
        {
            modelId = models.Length-1;
        }
        SetModel();
    }
}
