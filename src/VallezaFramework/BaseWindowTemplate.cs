namespace VallezaFramework
{
    /// <summary>
    /// 界面模板
    /// </summary>
    public abstract class BaseWindowTemplate : BaseWindow
    {
    }
}
