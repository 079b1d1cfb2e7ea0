/// <summary>
/// 操作模式：未选择、离线、实操
/// </summary>
public enum OperationModel
{
    /// <summary>
    /// None is the enum's default value, so an unset field reads as None.
    /// </summary>
    None,
    Offline,
    InKind
}
