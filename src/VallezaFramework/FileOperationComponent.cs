/*
 * Writes and reads whole text files in a folder. Saving first creates the folder and any missing
 * parents, and it overwrites an existing file.
 */
using System.IO;

namespace VallezaFramework
{
    /// <summary>
    /// 文本文件的保存与读取
    /// </summary>
    public static class FileOperationComponent
    {
        public static void SaveTextToLoad(string path, string fileName, string text)
        {
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, fileName), text);
        }

        public static string GetTextToLoad(string path, string fileName)
        {
            return File.ReadAllText(Path.Combine(path, fileName));
        }
    }
}
