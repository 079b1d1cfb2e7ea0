/*
 * Sends HTTP POST requests to an experiment platform and returns the raw response text.
 * StartExperiment and ExpStep build fixed parameter sets. The dictionary overload of SendRequest
 * turns these into a query string through DictionaryToString, while the string overload posts a
 * UTF-8 JSON body instead. Both overloads await completion and return the downloaded text as it
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using UnityEngine;
using UnityEngine.Networking;

public class CloudPlatform
{
    public static async UniTask<string> SendRequest(string url, string requestJsonData)
    {
        using UnityWebRequest webRequest = new UnityWebRequest();
        webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        // The body is the JSON string encoded as UTF-8, and the URL is used unchanged.
        webRequest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(requestJsonData));
        webRequest.method = UnityWebRequest.kHttpVerbPOST;
        webRequest.url = url;
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        await webRequest.SendWebRequest();
        string resultValue = webRequest.downloadHandler.text;
        return resultValue;
    }

    public static async UniTask<string> SendRequest(string url, Dictionary<string, string> requestData)
    {
        using UnityWebRequest webRequest = new UnityWebRequest();
        webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        webRequest.method = UnityWebRequest.kHttpVerbPOST;
        // Parameters travel only in the query string; no upload handler is set, so this POST has
        // no body. Only the base URL is logged, not the parameters.
        webRequest.url = url + DictionaryToString(requestData);
        Debug.Log(url);
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        await webRequest.SendWebRequest();
        string resultValue = webRequest.downloadHandler.text;
        return resultValue;
    }

    /// <summary>
    /// 开始实验
    /// </summary>
    public static async UniTask<string> StartExperiment(string experimentUrl, string itemID, string userId)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("itemID", itemID);
        requestData.Add("subID", "0");
        requestData.Add("userAutoid", userId);
        requestData.Add("key", "YOUR_API_KEY");
        return await SendRequest(experimentUrl, requestData);
    }

    /// <summary>
    /// 提交实验步骤
    /// </summary>
    public static async UniTask<string> ExpStep(string expStepUrl, string recordId, string stepNum, string stepScore, string stepDesc, string totalScore)
    {
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("recordid", recordId);
        requestData.Add("stepnum", stepNum);
        requestData.Add("stepscore", stepScore);
        requestData.Add("stepdesc", stepDesc);
        requestData.Add("totalScore", totalScore);
        // mode and type are fixed values, and the other parameters are passed through as given
        // strings.
        requestData.Add("mode", "3");
        requestData.Add("type", "study");
        return await SendRequest(expStepUrl, requestData);
    }

    /// <summary>
    /// 字典转环境参数字符串
    /// </summary>
    /// <param name="parameter"></param>
    /// <returns></returns>
    static string DictionaryToString(Dictionary<string, string> parameter)
    {
        string requestStr = string.Empty;
        foreach (var item in parameter)
        {
            // The first pair gets a leading "?" and each later pair gets "&". For example, itemID
            // 7 and subID 0 build "?itemID=7&subID=0".
            if (requestStr == string.Empty)
            {
                requestStr = DataFrameComponent.String_BuilderString(requestStr, "?");
            }
            else
            {
                requestStr = DataFrameComponent.String_BuilderString(requestStr, "&");
            }
            // Only values are percent-escaped; keys are appended as they are.
            requestStr = DataFrameComponent.String_BuilderString(requestStr, item.Key, "=", Uri.EscapeDataString(item.Value));
        }
        return Regex.Unescape(requestStr);
    }
}
