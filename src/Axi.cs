/// <summary>
/// 旋转轴
/// </summary>
public enum Axi
{
    /// <summary>
    /// Unity stores enums by index, so reordering changes saved values.
    /// </summary>
    X,
    Y,
    Z
}
