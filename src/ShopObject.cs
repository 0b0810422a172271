using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View holder for one shop card; ShopMenu fills its texts and image.
/// </summary>
public class ShopObject : MonoBehaviour
{
    public Text durability;
    public Text power;
    public Text control;
    public Image carImage;
    public Button buyButton;
    public Button upgradeButton;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
