// Stand-in for the ad network's ad slot; there is no ad service here. It logs what it does, and Play
// stands for an ad watched to its end.
using UnityEngine;

public class AdsCellInfo
{
    readonly string posId;
    bool loaded;

    public System.Action<AdsCellInfo> myPlayFinishEvent;

    public AdsCellInfo(AdsType type, string posId)
    {
        this.posId = posId;
    }

    /// <summary>Loads an ad into the slot, unless one is loaded already.</summary>
    public void Ready()
    {
        if (!loaded)
        {
            loaded = true;
            Debug.Log("ad loaded: " + posId);
        }
    }

    public void Play()
    {
        loaded = false;
        Debug.Log("ad played to its end: " + posId);
        myPlayFinishEvent?.Invoke(this);
    }

    public void DisposeAds()
    {
        loaded = false;
        Debug.Log("ad disposed: " + posId);
    }
}
