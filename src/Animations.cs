/*
 * Plain serializable data with no behaviour of its own.
 */
using System;

/// <summary>
/// 标志动画：实体绕轴每步旋转的角度
/// </summary>
[Serializable]
public class Animations
{
    public string entityName;
    public Axi axi;
    public float speed;
}
