// Stand-in for the TapaSDK ad service: shows no ad, only logs that one was asked for.
using UnityEngine;

namespace TapaSDK
{
    public class GMHZ_Show
    {
        public static GMHZ_Show Instance { get; } = new GMHZ_Show();

        public void ShowNow() => Debug.Log("Ad requested (the stand-in shows none)");
    }
}
