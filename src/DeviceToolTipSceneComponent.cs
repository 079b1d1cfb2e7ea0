/*
 * Toggles a tooltip entity for each device named in deviceNameList through enter and exit actions.
 * Init finds each device's Interactable and registers actions that show or hide the entity named
 * after the device plus "ToolTip". The same action instances are stored per Interactable, so
 * EndComponent can remove exactly those listeners.
 */
using System.Collections.Generic;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.Events;

public class DeviceToolTipSceneComponent : SceneComponent
{
    public List<string> deviceNameList = new List<string>();

    public override void StartComponent()
    {
        Init();
        GetEntity<Transform>("Env").localScale = Vector3.one;
        DisplayEntity(false, "Env");
    }

    private List<Interactable> interactableList = new List<Interactable>();
    private Dictionary<Interactable, UnityAction> enterAction = new Dictionary<Interactable, UnityAction>();
    private Dictionary<Interactable, UnityAction> exitAction = new Dictionary<Interactable, UnityAction>();

    [AddListenerEvent]
    private void Init()
    {
        foreach (var item in deviceNameList)
        {
            // GameObject.Find returns only active objects, so an inactive or missing device, or
            // one without an Interactable, is logged and skipped.
            GameObject deviceObject = GameObject.Find(item);
            Interactable interactable = deviceObject != null ? deviceObject.GetComponent<Interactable>() : null;
            if (interactable != null)
            {
                // Each lambda captures the loop's item, so each device toggles its own entity; for
                // example, device X maps to XToolTip.
                UnityAction enterAct = () => { ShowToolTip(item + "ToolTip"); };
                UnityAction exitAct = () => { HideToolTip(item + "ToolTip"); };
                MRTKButtonListener.AddListener(interactable, null, enterAct, exitAct);
                interactableList.Add(interactable);
                // Dictionary.Add throws if the same Interactable is added twice, for example when
                // Init runs a second time.
                enterAction.Add(interactable, enterAct);
                exitAction.Add(interactable, exitAct);
            }
            else
            {
                Debug.LogError(item + "不存在Interactable");
            }
        }
    }

    private void ShowToolTip(string toolTipEntity)
    {
        DisplayEntity(true, toolTipEntity);
    }

    private void HideToolTip(string toolTipEntity)
    {
        DisplayEntity(false, toolTipEntity);
    }

    public override void EndComponent()
    {
        foreach (var item in interactableList)
        {
            if (item != null)
            {
                MRTKButtonListener.RemoveListener(item, null, enterAction[item], exitAction[item]);
            }
        }
    }
}
