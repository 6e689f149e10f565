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
            
            // Configure takes an array of zones; this instance only ever uses the single zone it
            // was given.
            string[] zoneIds = new string[1] {zoneId};
            string version = NativeInterface.GetBundleVersion();
            
            AdColony.Configure(version, appId, zoneIds);
            // Only the rewarded path reports back; a plain ad shown through ShowVideoAd never
            // invokes closeCallback from this class, so onClosed fires only after V4VC results.
            AdColony.OnV4VCResult += new AdColony.V4VCResultDelegate(V4VCResult);
        }
        
        protected override bool IsAvailableImpl() {
            return AdColony.IsVideoAvailable(zoneID);
        }
        
        protected override void OnShow(System.Action<bool> onClosed) {
            // Kept so the result handler can report success; a later show overwrites it before the
            // earlier one resolves.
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
    }
}
