/*
 * Runs a three-step interaction on scene entities while a repeating task refreshes two tooltips
 * with jittered readings. StartEvent arms jlsx_kg26_2. Clicking or touching it rotates it 90
 * degrees, and when the tween ends yct is shown and armed. Clicking yct hides it and arms mhq,
 * whose click sets isFinished. Each step's handler first calls its Remove method, so it disarms
 * itself and runs once per arming. Revert, which EndComponent also runs, stops the tween, resets
 * the rotation, hides yct and mhq and disarms every step.
 */
using DG.Tweening;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class AddEventSceneComponent : SceneComponent
{
    public override void StartComponent()
    {
        AddTask("ToolTipUpdate", 4, 0, null, null, () =>
        {
            // Readings vary by up to ±0.2 around 73.8 and are formatted to one decimal. For
            // example, rand 0.13 gives 73.93, shown as "73.9℃".
            float rand = Random.Range(-0.2f, 0.2f);
            float randTemperature = Random.Range(-0.1f, 0.1f);
            GetEntity<ToolTip>("gd278ToolTip").ToolTipText = (73.8f + rand).ToString("f1") + "℃";
            GetEntity<ToolTip>("ylbz11_2ToolTip").ToolTipText = randTemperature.ToString("f1") + "kPa";
        });
    }

    public override void EndComponent()
    {
        Revert();
        DeleteTask("ToolTipUpdate");
    }

    private bool isFinished;

    [AddListenerEvent]
    private void StartEvent()
    {
        // Once the sequence has finished it cannot be re-armed until Revert clears isFinished.
        if (isFinished) return;
        GetEntity<MeshOutline>("jlsx_kg26_2").OutlineWidth = 0.015F;
        GetEntity<MeshOutline>("jlsx_kg26_2").enabled = true;
        GetEntity<BoxCollider>("jlsx_kg26_2").enabled = true;
        GetEntity<BoundingBox>("jlsx_kg26_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg26_2").enabled = true;

        GetEntity<Interactable>("jlsx_kg26_2").OnClick.AddListener(Event1);
        // Assumes the first InteractableEvents entry holds an InteractableOnTouchReceiver; any
        // other receiver type makes this cast throw. With the cast, both click and touch reach
        // Event1.
        InteractableOnTouchReceiver onTouchReceiver =
            (InteractableOnTouchReceiver) GetEntity<Interactable>("jlsx_kg26_2").InteractableEvents[0].Receiver;
        onTouchReceiver.OnTouchStart.AddListener(Event1);
    }

    private void Event1()
    {
        // Disarming before the tween starts keeps a second click or touch during the one-second
        // rotation from starting another 90-degree turn.
        Event1Remove();
        Vector3 rotatePos = GetEntity<EntityItem>("jlsx_kg26_2").transform.localEulerAngles;
        // Adds 90 degrees to the current local Y angle over one second. FastBeyond360 turns to the
        // exact target rather than by the shortest path, so for example Y 180 becomes 270.
        GetEntity<EntityItem>("jlsx_kg26_2").transform
            .DOLocalRotate(new Vector3(rotatePos.x, rotatePos.y + 90, rotatePos.z), 1, RotateMode.FastBeyond360)
            .OnComplete(() => { Event1Completed(); });
    }

    private void Event1Remove()
    {
        GetEntity<MeshOutline>("jlsx_kg26_2").enabled = false;
        GetEntity<BoxCollider>("jlsx_kg26_2").enabled = false;
        GetEntity<BoundingBox>("jlsx_kg26_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg26_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg26_2").OnClick.RemoveListener(Event1);
        InteractableOnTouchReceiver onTouchReceiver =
            (InteractableOnTouchReceiver) GetEntity<Interactable>("jlsx_kg26_2").InteractableEvents[0].Receiver;
        onTouchReceiver.OnTouchStart.RemoveListener(Event1);
    }

    private void Event1Completed()
    {
        DisplayEntity(true, "yct");
        GetEntity<BoxCollider>("yct").enabled = true;
        GetEntity<BoundingBox>("yct").enabled = true;
        GetEntity<Interactable>("yct").enabled = true;

        GetEntity<Interactable>("yct").OnClick.AddListener(Event2);
        InteractableOnTouchReceiver onTouchReceiver =
            (InteractableOnTouchReceiver) GetEntity<Interactable>("yct").InteractableEvents[0].Receiver;
        onTouchReceiver.OnTouchStart.AddListener(Event2);
    }

    private void Event2()
    {
        Event2Remove();
        DisplayEntity(false, "yct");
        Event2Completed();
    }

    private void Event2Remove()
    {
        GetEntity<BoxCollider>("yct").enabled = false;
        GetEntity<BoundingBox>("yct").enabled = false;
        GetEntity<Interactable>("yct").enabled = false;
        GetEntity<Interactable>("yct").OnClick.RemoveListener(Event2);
        InteractableOnTouchReceiver onTouchReceiver =
            (InteractableOnTouchReceiver) GetEntity<Interactable>("yct").InteractableEvents[0].Receiver;
        onTouchReceiver.OnTouchStart.RemoveListener(Event2);
    }

    private void Event2Completed()
    {
        DisplayEntity(true, "mhq");
        GetEntity<BoxCollider>("mhq").enabled = true;
        GetEntity<BoundingBox>("mhq").enabled = true;
        GetEntity<Interactable>("mhq").enabled = true;

        GetEntity<Interactable>("mhq").OnClick.AddListener(Event3);
        InteractableOnTouchReceiver onTouchReceiver =
            (InteractableOnTouchReceiver) GetEntity<Interactable>("mhq").InteractableEvents[0].Receiver;
        onTouchReceiver.OnTouchStart.AddListener(Event3);
    }

    private void Event3()
    {
        Event3Remove();
        DisplayEntity(false, "mhq");
        // Marks completion, so StartEvent does nothing until Revert runs.
        isFinished = true;
    }

    private void Event3Remove()
    {
        GetEntity<BoxCollider>("mhq").enabled = false;
        GetEntity<BoundingBox>("mhq").enabled = false;
        GetEntity<Interactable>("mhq").enabled = false;

        GetEntity<Interactable>("mhq").OnClick.RemoveListener(Event3);
        InteractableOnTouchReceiver onTouchReceiver =
            (InteractableOnTouchReceiver) GetEntity<Interactable>("mhq").InteractableEvents[0].Receiver;
        onTouchReceiver.OnTouchStart.RemoveListener(Event3);
    }

    [AddListenerEvent]
    private void Revert()
    {
        // Killing the tween first keeps its OnComplete from showing and arming yct after the
        // reset.
        GetEntity<EntityItem>("jlsx_kg26_2").transform.DOKill();
        // The rotation is reset to a fixed 0, 180, 0, not to the angle it had before the turn.
        GetEntity<EntityItem>("jlsx_kg26_2").transform.localEulerAngles = new Vector3(0, 180, 0);
        DisplayEntity(false, "yct", "mhq");
        isFinished = false;
        // All three steps are disarmed whichever one is armed; removing a listener that was never
        // added leaves a UnityEvent unchanged.
        Event1Remove();
        Event2Remove();
        Event3Remove();
    }
}
