/*
 * Wires and unwires callbacks on an MRTK Interactable and an optional PressableButtonHoloLens2.
 * Focus callbacks go to the receiver at InteractableEvents[0], cast to
 * InteractableOnFocusReceiver. Press and release go to the receiver at index 1, cast to
 * InteractableOnPressReceiver, so an interactable without receivers in that order fails the cast.
 * Each non-null callback clears every listener on its event rather than adding to them, so one
 * caller owns each event. An inactive object is switched on while it is being wired and then
 * switched back off.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine.Events;

public class MRTKButtonListener
{
    /// <summary>
    /// A null callback leaves its event untouched. OnPressed and OnRelease go to both the
    /// interactable receiver and the pressable button, so one physical press can invoke the same
    /// handler through both paths.
    /// </summary>
    public static void AddListener(Interactable interactable, PressableButtonHoloLens2 pressableButtonHoloLens2 ,UnityAction OnEnter, UnityAction OnExit,UnityAction OnPressed = null, UnityAction OnRelease = null)
    {
        bool wasInactive = false;
        // The object's original active state is remembered here and restored at the end, so the
        // caller's visibility is unchanged.
        if (interactable.gameObject.activeSelf == false)
        {
            wasInactive = true; 
            interactable.gameObject.SetActive(true);
        }

        // RemoveAllListeners runs before AddListener, so repeated calls replace handlers instead
        // of stacking them. Handlers added by other code are dropped too.
        if (OnEnter != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.RemoveAllListeners();
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnEnter);
        }

        if (OnExit != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.RemoveAllListeners();
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnExit);
        }
        if (OnPressed != null)
        {
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.RemoveAllListeners();
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.AddListener(OnPressed);
        }
        if (OnRelease != null) 
        { 
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.RemoveAllListeners();
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnRelease);   
        }

        // Without a pressable button, only the Interactable receivers are wired.
        if (pressableButtonHoloLens2 != null)
        {
            if (OnPressed != null)
            {
                pressableButtonHoloLens2.ButtonPressed.RemoveAllListeners();
                pressableButtonHoloLens2.ButtonPressed.AddListener(OnPressed);
            }
            if (OnRelease != null)
            {
                pressableButtonHoloLens2.ButtonReleased.RemoveAllListeners();
                pressableButtonHoloLens2.ButtonReleased.AddListener(OnRelease);
            }
        }
        
        if (wasInactive)
        {
            interactable.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The delegates passed in are never compared. A non-null argument only chooses which event
    /// gets cleared, and clearing removes every listener on it.
    /// </summary>
    public static void RemoveListener(Interactable interactable, PressableButtonHoloLens2 pressableButtonHoloLens2, UnityAction OnEnter,UnityAction OnExit,UnityAction OnPressed = null, UnityAction OnRelease = null)
    {
        bool wasInactive = false;
        if (interactable.gameObject.activeSelf == false)
        {
            wasInactive = true; 
            interactable.gameObject.SetActive(true);
        }
        if (OnEnter != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.RemoveAllListeners();
        }

        if (OnExit != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.RemoveAllListeners();
        }
        if (OnPressed != null)
        {
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.RemoveAllListeners();
        }
        if (OnRelease != null) 
        { 
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.RemoveAllListeners();
        }     
        if (pressableButtonHoloLens2 != null)
        {
            if (OnPressed != null)
            {
                pressableButtonHoloLens2.ButtonPressed.RemoveAllListeners();
            }
            if (OnRelease != null)
            {
                pressableButtonHoloLens2.ButtonReleased.RemoveAllListeners();
            }
        }
        if (wasInactive)
        {
            // Restores the inactive state recorded at the start.
            interactable.gameObject.SetActive(false);
        }
    }
}
