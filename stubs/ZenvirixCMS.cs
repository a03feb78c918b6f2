// Stand-in for ZenvirixCMS, the ad and in-app purchase service, which can't be reached here.
// It shows no ad and takes no payment: every restore and purchase answers unpaid.
using UnityEngine;

public class ZenvirixCMS
{
    public static ZenvirixCMS Instance = new ZenvirixCMS();

    public void ShowAd(string placement)
    {
        Debug.Log("Ad: " + placement);
    }

    public void Restore()
    {
        Debug.Log("Restore: unpaid, nothing restored");
    }

    public void BuyRemoveAds()
    {
        Debug.Log("BuyRemoveAds: unpaid, no purchase made");
    }

    public void BuyUnlockAll()
    {
        Debug.Log("BuyUnlockAll: unpaid, no purchase made");
    }
}
