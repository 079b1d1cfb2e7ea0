using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 编辑器中生成界面脚本用, 运行时无内容
    /// </summary>
    public class BaseWindowGenerateScripts : MonoBehaviour
    {
    }
}
