// Stand-in for the HoloLens QR tracker's QRTracking.QRCodesManager (QR tracking stand-in, not the real device):
// the camera is played by the host through SeeCode.
using UnityEngine;

namespace QRTracking
{
    /// <summary>Watches for QR codes while tracking is on.</summary>
    public class QRCodesManager : MonoBehaviour
    {
        private bool tracking;

        public static QRCodesManager Instance { get; private set; }

        /// <summary>A code has been seen (stays true once set).</summary>
        public bool isRecogniszeSucceed;

        /// <summary>The content of the last code seen.</summary>
        public string QRContent;

        private void Awake()
        {
            Instance = this;
        }

        public void StartQRTracking()
        {
            tracking = true;
        }

        public void StopQRTracking()
        {
            tracking = false;
        }

        /// <summary>Stand-in only: the camera sees a code. Honoured only while tracking is on: records it and has the
        /// QRCodesVisualizer on this object place it. Returns false (nothing changes) when tracking is off.</summary>
        public bool SeeCode(string content, Vector3 position)
        {
            if (!tracking)
            {
                return false;
            }
            isRecogniszeSucceed = true;
            QRContent = content;
            GetComponent<QRCodesVisualizer>().Place(position);
            return true;
        }
    }
}
