// Stands in for the ad service's reward video behind AdmobController. Load makes it ready at once;
// Show counts as a video watched to the end.
using System;
using UnityEngine;

namespace Ads
{
    public class RewardVideo
    {
        private readonly string adUnitId;
        private bool loaded;

        public event Action Rewarded;

        public RewardVideo(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Load()
        {
            loaded = true;
        }

        // Shows only a loaded video; afterwards it must be loaded again.
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("Reward video " + adUnitId + " watched");
            if (Rewarded != null)
                Rewarded();
        }
    }
}
