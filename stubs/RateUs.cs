// Stand-in for the AppAdvisory VSRATE rate prompt: logs the prompt instead of showing it.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage() => Debug.Log("Rate prompt: please rate the game");
    }
}
