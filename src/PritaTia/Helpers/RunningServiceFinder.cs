/*
 * Reduces a service command-line string to its executable path, gets a bare file name from a path,
 * and strips a trailing ".exe"; these helpers can be applied one after another.
 */
using System;
using System.IO;

namespace PritaTia.Helpers
{
    /// <summary>
    /// 正在运行的服务查找工具
    /// </summary>
    public static class RunningServiceFinder
    {
        /// <summary>
        /// 从服务路径中提取exe文件路径
        /// </summary>
        /// <param name="servicePath">服务路径</param>
        /// <returns>exe文件路径，如果无法提取则返回null</returns>
        private static string? ExtractExeNameFromServicePath(string servicePath)
        {
            // Null, empty or whitespace-only input gives null.
            if (System.String.IsNullOrWhiteSpace(servicePath))
                return null;

            // 移除路径两端的空白
            servicePath = servicePath.Trim();

            if (servicePath.StartsWith('"'))
            {
                // 如果以引号开头，取引号内的路径
                int secondQuote = servicePath.IndexOf('"', 1);
                // A result of -1 (no closing quote) or 1 (empty quotes) gives null; "\"C:\\A
                // B\\x.exe\" -k" gives C:\A B\x.exe.
                if (secondQuote <= 1)
                    return null;

                return servicePath.Substring(1, secondQuote - 1);
            }

            // 如果没有引号，尝试直接查找.exe
            int exeEndIndex = servicePath.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            // If ".exe" is missing (-1) or at index 0, the first space-separated token is returned
            // instead.
            if (exeEndIndex <= 0)
                return servicePath.Split(' ', StringSplitOptions.None)[0];

            // The cut keeps the four characters of ".exe": "C:\\svc.exe -arg" finds index 6 and
            // returns the first 10 characters, C:\svc.exe.
            return servicePath.Substring(0, exeEndIndex + 4);
        }

        /// <summary>
        /// 安全地获取路径的文件名部分
        /// </summary>
        private static string? SafeGetFileName(string path)
        {
            try
            {
                // Any exception from Path.GetFileName turns into null.
                return System.String.IsNullOrWhiteSpace(path) ? null : Path.GetFileName(path.Trim());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 去掉路径末尾的.exe后缀
        /// </summary>
        private static string RemoveExeExtension(string path)
        {
            string trimmedPath = path.Trim();
            // The check ignores case and runs on the trimmed text, so "svc.EXE " gives "svc".
            if (!trimmedPath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                return trimmedPath;

            return trimmedPath.Substring(0, trimmedPath.Length - 4);
        }
    }
}
