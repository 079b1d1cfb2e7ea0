/*
 * Starts QR tracking and passes its results to every IQRCode implementer found in the scene.
 * StartComponent collects those implementers and makes sure a QRCodesManager exists and carries a
 * QRCodesVisualizer configured with quCodePre. Update polls the manager each frame. On the first
 * successful recognition it shows the "QRCode" entity, waits 500 ms, sends the entity's position
 * to the environment-move component and calls FirstScan. Later successful frames call UpdateScan
 * instead. Every polled frame also passes the recognition flag and content to all implementers.
 */
using System.Collections.Generic;
using VallezaFramework;
using Cysharp.Threading.Tasks;
using Microsoft.MixedReality.Toolkit.UI;
using QRTracking;
using UnityEngine;


public class ScanQRCodeSceneComponent : SceneComponent
{
   
    private Interactable ScanQRCodeSure;
    bool Init = false;
    [SerializeField] private bool isFirstScan;
    public GameObject quCodePre;
    /// <summary>
    /// Filled once in StartComponent, so IQRCode objects created afterwards are not notified.
    /// </summary>
    public List<IQRCode> qrCode = new List<IQRCode>();
    public override async void StartComponent()
    {
        qrCode = DataFrameComponent.Hierarchy_GetAllObjectsInScene<IQRCode>();
        QRManagerInit(quCodePre, 0);
    }
    [AddListenerEvent]
    void StartQRTracking()
    {
        QRCodesManager.Instance.StartQRTracking();
    }
    [AddListenerEvent]
    void StopQRTracking()
    {
        QRCodesManager.Instance.StopQRTracking();
    }
    
    public void QRManagerInit(GameObject qrcode, int timeBefore)
    {
        // An existing manager is reused; otherwise one is created under
        // "MixedRealitySceneContent". If that object is missing, Find returns null and reading
        // .transform throws.
        var qrCodesManager = FindObjectOfType<QRCodesManager>();
        if (qrCodesManager == null)
        {
            var qR = new GameObject("QRCodesManager");
            qR.transform.SetParent(GameObject.Find("MixedRealitySceneContent").transform, false);
            qrCodesManager = qR.AddComponent<QRCodesManager>();
        }
        qrCodesManager.gameObject.AddComponent<QRCodesVisualizer>();
        qrCodesManager.gameObject.GetComponent<QRCodesVisualizer>().qrCodePrefab = qrcode;
        qrCodesManager.gameObject.GetComponent<QRCodesVisualizer>().timeBefore = timeBefore;
    }

    [AddListenerEvent]
    bool GetInit() 
    {
        return Init;
    }
    [AddListenerEvent]
    public override void EndComponent()
    {
       
    }

    [AddListenerEvent]
    bool GetIsFirstScan() 
    {
        return isFirstScan;
    }
    private async void Update()
    {
        // Skips the frame until the manager's Instance is available.
        if (QRCodesManager.Instance == null)
        {
            Debug.Log("QRCodesManager==Null");
            return;
        }

        if (qrCode == null)
        {
            Debug.Log("qrCode==Null");
            return;
        }
        if(QRCodesManager.Instance.isRecogniszeSucceed)
        {
            // isFirstScan is serialized. If it starts true, the first-scan branch never runs and
            // recognition goes straight to UpdateScan.
            if (isFirstScan == false)
            {
                isFirstScan = true;
                DisplayEntity(true, "QRCode");
              
                // isFirstScan is set before this await, so frames during the 500 ms wait take the
                // UpdateScan branch. Those calls can reach implementers before FirstScan does.
                await UniTask.Delay(500);
                Debug.Log("显示"+GetEntity<QRCode>("QRCode").transform.position);
                ScanSuccess();
            }
            else
            {
                foreach (var qr in qrCode)
                {
                    qr.UpdateScan( QRCodesManager.Instance.QRContent);   
                }
            }
           
        }
      
            // Runs on every polled frame whether or not recognition succeeded.
            foreach (var qr in qrCode)
            {
                qr.IsRecogniszeSucceed(QRCodesManager.Instance.isRecogniszeSucceed);
            }

            foreach (var qr in qrCode)
            {
                qr.QRContent(QRCodesManager.Instance.QRContent);
            }
         
    }
   
    
    private void ScanSuccess()
    {
        // The scan position comes from the "QRCode" entity, which Update made visible just before
        // this call.
        ListenerFrameComponent.Instance.envMoveSceneComponent.SetScanQrCodePos(GetEntity<EntityItem>("QRCode").transform.position);
        foreach (var qr in qrCode)
        {
            qr.FirstScan( QRCodesManager.Instance.QRContent);
        }
    }
}




/// <summary>
/// Callbacks from ScanQRCodeSceneComponent. FirstScan is called once after the first recognition
/// and UpdateScan on later recognized frames. IsRecogniszeSucceed and QRContent are called on every
/// polled frame.
/// </summary>
public interface IQRCode
{
   
    public void FirstScan(string scanContent);
    public void UpdateScan(string scanContent);
    public void IsRecogniszeSucceed(bool isRecogniszeSucceed);
    public void QRContent(string QRContent);
   
}
