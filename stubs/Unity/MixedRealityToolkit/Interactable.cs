// Stand-in for MRTK's Microsoft.MixedReality.Toolkit.UI.Interactable and InteractableEvent (MRTK stand-in, not the real toolkit).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    /// <summary>Something the hand can focus, touch, press or click. The host (the hand) sets HasFocus and fires
    /// the receivers' events and OnClick; this component only holds them.</summary>
    public class Interactable : MonoBehaviour
    {
        public List<InteractableEvent> InteractableEvents = new List<InteractableEvent>();

        public UnityEvent OnClick = new UnityEvent();

        /// <summary>Whether a hand ray or gaze is on it (the setter is public in the stand-in: the hand sets it).</summary>
        public bool HasFocus { get; set; }
    }

    /// <summary>One entry of Interactable.InteractableEvents: the receiver whose events fire.</summary>
    public class InteractableEvent
    {
        public ReceiverBase Receiver;
    }
}
