// Stand-in for the HoloLens QR tracker's QRTracking.QRCodesVisualizer (QR tracking stand-in, not the real device).
using UnityEngine;

namespace QRTracking
{
    /// <summary>Shows a seen code: the first sighting instantiates qrCodePrefab as a new root at the code's
    /// position, later sightings move that instance.</summary>
    public class QRCodesVisualizer : MonoBehaviour
    {
        public GameObject qrCodePrefab;

        /// <summary>How old a code may be to be shown (not used by the stand-in: every sighting is new).</summary>
        public int timeBefore;

        private GameObject shown;

        internal void Place(Vector3 position)
        {
            if (shown == null)
            {
                shown = Instantiate(qrCodePrefab);
            }
            shown.transform.position = position;
        }
    }
}
