/*
 * Shows the "EnvMove" entity when palm-up hand tracking first detects a hand, but only while "Env"
 * is active. It hides "EnvMove" when the last hand is lost. The four QR-code callbacks are empty.
 */
using VallezaFramework;

using UnityEngine.Events;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using Cysharp.Threading.Tasks;
public class HandMenuSceneComponent : SceneComponent, IQRCode
{
    private HandConstraintPalmUp handConstraintPalmUp;
    public override void StartComponent()
    {
        // StartComponent needs the "HandMenu" entity to carry a HandConstraintPalmUp before
        // OnAddListener subscribes to it.
        handConstraintPalmUp = GetEntity<HandConstraintPalmUp>("HandMenu");
        OnAddListener();
    } 
    public override void EndComponent()
    {
        
    }
    [AddListenerEvent]
    void OnAddListener()
    {
        handConstraintPalmUp.OnFirstHandDetected.AddListener(OnFirstHandDetected);
        handConstraintPalmUp.OnLastHandLost.AddListener(OnLastHandLost);
    }
    private void OnLastHandLost()
    {
        DisplayEntity(false, "EnvMove");
    }
    private async void OnFirstHandDetected()
    { 
        // Detection shows EnvMove only while Env is active, but losing the hand hides it
        // unconditionally.
        if(GetEntityState("Env"))
        DisplayEntity(true, "EnvMove");
    }
    [AddListenerEvent]
    void OnRemoveListener()
    {
        // Unsubscribes the same two handlers that OnAddListener attached.
        handConstraintPalmUp.OnFirstHandDetected.RemoveListener(OnFirstHandDetected);
        handConstraintPalmUp.OnLastHandLost.RemoveListener(OnLastHandLost);
    }

    public void FirstScan(string scanContent)
    {
    }

    public void UpdateScan(string scanContent)
    {
    }

    public void IsRecogniszeSucceed(bool isRecogniszeSucceed)
    {
    }

    public void QRContent(string QRContent)
    {
    }
}
