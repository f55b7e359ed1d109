/*
 * Exposes a call whose permitted actions are the base call's actions with transfer, conference,
 * park, callback, pickup and recording options removed.
 */
using UC.Common;
using UC.Common.Device;
using UC.Common.Device.Features;

namespace Device.Zoom
{
    public class ZoomCall : UC.Common.Device.Call
    {
        /// <summary>
        /// Hands the owning feature and update info straight to the base call.
        /// </summary>
        protected internal ZoomCall(ITelephonyFeature parent, CallUpdateInfo info) : base(parent, info)
        {

        }

        public override CallAction Actions
        {
            // ANDing with each complement clears only those flags, so the result is always a
            // subset of base.Actions.
            get
            {
                // Masking out all unsupported actions
                return base.Actions
                    & ~CallAction.Transfer
                    & ~CallAction.Conference
                    & ~CallAction.Park
                    & ~CallAction.ConferenceSelect
                    & ~CallAction.Callback
                    & ~CallAction.Pickup
                    & ~CallAction.GroupPickup
                    & ~CallAction.Record
                    & ~CallAction.StopRecord;
            }
        }
    }
}
