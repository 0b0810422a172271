/*
 * Opens store pages for this app. RateUs shows the app's own page by bundle identifier.
 * FreeGamesBtn searches for a publisher whose name is chosen from the bundle's prefix.
 */
using UnityEngine;

public class URLButton : MonoBehaviour
{
    private string bundle;
    private string companyName;

    void Awake()
    {
        bundle = Application.bundleIdentifier;
    }

    void SetCompanyName()
    {
        // The prefix ends at the first dot found from index 4 on. For com.example.game the dot at
        // 3 is skipped, giving com.example.
        switch (bundle.Substring(0, bundle.IndexOf('.', 4)))
        {
            case "com.evrotro":
                companyName = "Northwind+Apps";
                break;
            case "com.sellatia":
                companyName = "Redleaf+Works";
                break;
            case "com.zalteza":
                companyName = "Bluepeak+Labs";
                break;
            case "com.renvezo":
                companyName = "Sunfield+Interactive";
                break;
            case "com.bridavan":
                companyName = "Ironvale+Media";
                break;
            // An unmatched prefix leaves companyName as it was, which is null before any match.
            default:
                break;
        }
    }

    public void FreeGamesBtn()
    {
        SetCompanyName();
        if (Debug.isDebugBuild)
        {
            Debug.Log(companyName);
        }
        // The name is put into the store search query.
        Application.OpenURL("market://search?q=pub:" + companyName);
    }

    public void RateUs()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(bundle);
        }
        Application.OpenURL("market://details?id=" + bundle);
    }
}
