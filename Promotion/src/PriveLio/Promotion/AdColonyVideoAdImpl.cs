/*
 * Wraps AdColony video ads as a VideoAd for a single zone. The constructor configures AdColony
 * with the app bundle version and subscribes to its result events. OnShow stores the caller's
 * close callback and starts a rewarded or plain video, and the event handlers later pass the
 * outcome to that stored callback.
 */
using UnityEngine;
using System;

namespace PriveLio.Promotion
{
    public class AdColonyVideoAdImpl : VideoAd {
        System.Action<bool>  closeCallback = null;
        string zoneID = String.Empty;

        public AdColonyVideoAdImpl(string appId, string zoneId) : base()
        {
            zoneID = zoneId;
            
            string[] zoneIds = new string[1] {zoneId};
            string version = NativeInterface.GetBundleVersion();
            
            AdColony.Configure(version, appId, zoneIds);
            // A rewarded ad reports back through its V4VC result, a plain ad when its video finishes.
            AdColony.OnV4VCResult += new AdColony.V4VCResultDelegate(V4VCResult);
            AdColony.OnVideoFinished += new AdColony.VideoFinishedDelegate(VideoFinished);
        }
        
        protected override bool IsAvailableImpl() {
            return AdColony.IsVideoAvailable(zoneID);
        }
        
        protected override void OnShow(System.Action<bool> onClosed) {
            // Kept in a field so the event handlers can reach it later; a second show before the
            // first closes replaces it.
            closeCallback = onClosed;
            
            if (isReward) {
                AdColony.ShowV4VC(false, zoneID);
            }
            else {
                AdColony.ShowVideoAd(zoneID);
            }
        }
        
        private void V4VCResult(bool success, string name, int amount)
        {
            Platform.SafeCallback(this.closeCallback, success);
        }

        private void VideoFinished(bool adShown)
        {
            // Skipped for rewarded ads, so those get their callback only from V4VCResult.
            if (!isReward) {
                Platform.SafeCallback(this.closeCallback, adShown);
            }
        }
    }
}
