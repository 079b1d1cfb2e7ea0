/*
 * Gives Unity's Application.persistentDataPath, a per-user folder kept between runs, as the device
 * storage path.
 */
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 运行时的全局数据
    /// </summary>
    public static class RuntimeGlobal
    {
        /// <summary>
        /// 设备的存储路径
        /// </summary>
        public static string GetDeviceStoragePath(bool read = false)
        {
            return Application.persistentDataPath;
        }
    }
}
