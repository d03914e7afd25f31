// Stand-in for the ad service: an interstitial is only printed and counted.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>How many interstitials were shown.</summary>
    public int Interstitials_Shown { get; private set; }

    public void PlayInterstitial(bool isReward)
    {
        Interstitials_Shown++;
        System.Console.WriteLine("ad: interstitial");
    }
}
