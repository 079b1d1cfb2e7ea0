namespace VallezaFramework
{
    /// <summary>
    /// 子界面
    /// </summary>
    public abstract class ChildBaseWindow : BaseWindow
    {
    }
}
