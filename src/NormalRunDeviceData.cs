/*
 * Holds serializable settings for one device's normal-run display: an audio name, frame and device
 * poses, frame, device and pipeline entity names, pipeline effect names, animations and gates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NormalRunDeviceData
{
    public string audioName; //音效文件名

    public Vector3 framePos; //框架模型的position
    public Vector3 frameRot; //框架模型的rotation

    public Vector3 devicePos;
    public Vector3 deviceRot; //设备模型的位置和旋转角度

    /// <summary>
    /// Each list starts empty rather than null.
    /// </summary>
    public List<string> frameEntityName = new List<string>(); //框架模型的名称数组
    public List<string> deviceEntityName = new List<string>(); //设备的名称的数组
    public List<string> pipelineEntityName = new List<string>(); //管道实体名称
    public List<string> pipelineEffectName = new List<string>(); //管道动效名称

    public List<Animations> animationList = new List<Animations>(); //动画数组
    public List<Gate> gateList = new List<Gate>(); //阀门开关数组
}
