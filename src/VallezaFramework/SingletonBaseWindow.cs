namespace VallezaFramework
{
    /// <summary>
    /// 单例界面
    /// </summary>
    public abstract class SingletonBaseWindow<T> : BaseWindow
    {
    }
}
