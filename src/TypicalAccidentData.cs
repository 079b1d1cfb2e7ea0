/*
 * Serializable settings for an accident scene: audio names for each explanation stage, gate
 * rotations, and entity name lists for the frame, abnormal-phenomenon display, its effects and
 * internal structure.
 */
using System.Collections.Generic;

[System.Serializable]
public class TypicalAccidentData
{
    public string initAudioName;

    public string abnormalPhenomenonAudioName;

    public string faultCauseAnalysisAudioName;

    public string faultHandlingMethodsAudioName;
    /// <summary>
    /// Each Gate pairs an entity name with a rotation, as NormalRunDeviceSceneComponent's GateStart
    /// applies.
    /// </summary>
    public List<Gate> gateList = new List<Gate>();

    //显示框架
    public List<string> frameEntityName = new List<string>();

    //异常现象（接管道内部结构）
    public List<string> abnormalPhenomenonEntityName = new List<string>();

    //异常现象效果
    public List<string> abnormalPhenomenonEffectEntityName = new List<string>();

    //内部构造
    public List<string> abnormalPhenomenonInternalStructureEntityName = new List<string>();
}
