/*
 * Plain serializable data with no behaviour of its own.
 */
using System;
using UnityEngine;

/// <summary>
/// 阀门：实体与其开关后的角度
/// </summary>
[Serializable]
public class Gate
{
    public string entityName;
    public Vector3 rotate;
}
