using System;

namespace VallezaFramework
{
    /// <summary>
    /// 标记一个方法为监听事件, GameRoot 把它注册到 ListenerFrameComponent
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AddListenerEventAttribute : Attribute
    {
    }
}
