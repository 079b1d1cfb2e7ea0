// Stand-in for the HoloLens QR tracker's QRTracking.QRCode (QR tracking stand-in, not the real device).
using UnityEngine;

namespace QRTracking
{
    /// <summary>The component on the QR code prefab: marks a shown code.</summary>
    public class QRCode : MonoBehaviour
    {
    }
}
