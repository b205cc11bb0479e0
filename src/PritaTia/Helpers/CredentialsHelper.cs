/*
 * Stores a login and password as generic Windows Credential Manager entries under two target
 * names: one holds the account as user name and the password as blob, the other is a flag entry
 * whose user "RememberMe" and secret "true" allow loading. SaveCredentials either writes both
 * entries or deletes both, and LoadCredentials reads the flag first and reads the account entry
 * only when the flag matches. Reads and writes call advapi32 through P/Invoke, passing the
 * password as a UTF-16 byte blob in unmanaged memory that is released in finally blocks.
 * EncryptString and DecryptString are separate from the credential store: they wrap DPAPI for the
 * current user and use Base64 text.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace PritaTia.Helpers
{
    /// <summary>
    /// Windows凭据管理器助手类，用于安全地保存和读取登录凭据
    /// </summary>
    public static class CredentialsHelper
    {
        /// <summary>
        /// Target name of the entry that holds the account as user name and the password as blob.
        /// </summary>
        private const string APPLICATION_NAME = "PritaTia";
        /// <summary>
        /// Target name of the flag entry that LoadCredentials checks before it reads the account
        /// entry.
        /// </summary>
        private const string APPLICATION_FLAG_NAME = "PritaTia_Flag";

        /// <summary>
        /// 保存登录凭据到Windows凭据管理器
        /// </summary>
        /// <param name="login">登录账号</param>
        /// <param name="password">登录密码</param>
        /// <param name="rememberMe">是否记住凭据</param>
        public static void SaveCredentials(string login, string password, bool rememberMe)
        {
            // Writing needs rememberMe true and a non-empty login and password; any other case,
            // such as rememberMe true with an empty password, clears both stored entries.
            if (rememberMe && !string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(password))
            {
                WriteCredential(APPLICATION_NAME, login, password);
                // Without this flag entry, LoadCredentials ignores the account entry written just
                // above.
                WriteCredential(APPLICATION_FLAG_NAME, "RememberMe", "true");
            }
            else
            {
                RemoveCredentials();
            }
        }

        /// <summary>
        /// 从Windows凭据管理器读取登录凭据
        /// </summary>
        /// <returns>登录账号和密码，如果未找到则返回空字符串</returns>
        public static (string login, string password, bool rememberMe) LoadCredentials()
        {
            // 检查是否设置了记住凭据
            var (flagUsername, flagPassword) = ReadCredential(APPLICATION_FLAG_NAME);
            // Both parts must match exactly; a missing flag entry reads back as two empty strings,
            // which gives false.
            bool rememberMe = flagUsername == "RememberMe" && flagPassword == "true";

            if (rememberMe)
            {
                var (username, password) = ReadCredential(APPLICATION_NAME);
                // An empty user name counts as not found even when the flag is set, so the call
                // falls through to the empty result.
                if (!string.IsNullOrEmpty(username))
                {
                    return (username, password, true);
                }
            }

            // One result covers every failure: no flag, a wrong flag, or a missing or nameless
            // account entry.
            return (string.Empty, string.Empty, false);
        }

        /// <summary>
        /// 清除保存的凭据
        /// </summary>
        public static void RemoveCredentials()
        {
            // The CredDelete results are not used, so deleting entries that do not exist throws
            // nothing.
            DeleteCredential(APPLICATION_NAME);
            DeleteCredential(APPLICATION_FLAG_NAME);
        }

        /// <summary>
        /// 写入凭据到Windows凭据管理器
        /// </summary>
        /// <param name="targetName">目标名称</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        private static void WriteCredential(string targetName, string username, string password)
        {
            // Encoding.Unicode is UTF-16LE with two bytes per char, so "abc" becomes a 6-byte
            // blob; ReadCredential decodes with the same encoding.
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
            // The struct carries only a pointer to the blob, so the bytes have to be in unmanaged
            // memory for the call.
            IntPtr passwordPtr = Marshal.AllocHGlobal(passwordBytes.Length);

            try
            {
                Marshal.Copy(passwordBytes, 0, passwordPtr, passwordBytes.Length);

                // Only the type, target, user, blob, persistence and comment are set; every other
                // field keeps its default.
                var credential = new CREDENTIAL
                {
                    Type = CRED_TYPE.GENERIC,
                    TargetName = targetName,
                    UserName = username,
                    CredentialBlobSize = (uint)passwordBytes.Length,
                    CredentialBlob = passwordPtr,
                    Persist = (uint)CRED_PERSIST.LOCAL_MACHINE,
                    Comment = "PritaTia Credentials"
                };

                // The credential store keeps its own copy of the blob, which is why the buffer can
                // be freed right after this call.
                CredWrite(ref credential, 0);
            }
            finally
            {
                // This runs on success and on exception, so the unmanaged password buffer never
                // outlives the method.
                Marshal.FreeHGlobal(passwordPtr);
            }
        }

        /// <summary>
        /// 从Windows凭据管理器读取凭据
        /// </summary>
        /// <param name="targetName">目标名称</param>
        /// <returns>用户名和密码</returns>
        private static (string username, string password) ReadCredential(string targetName)
        {
            // On success credPtr points to memory owned by the system, and it must be released
            // with CredFree.
            if (CredRead(targetName, CRED_TYPE.GENERIC, 0, out IntPtr credPtr))
            {
                try
                {
                    var credential = Marshal.PtrToStructure<CREDENTIAL>(credPtr);
                    byte[] passwordBytes = new byte[credential.CredentialBlobSize];
                    // The size is in bytes, so a 6-byte blob decodes to three characters.
                    Marshal.Copy(credential.CredentialBlob, passwordBytes, 0, (int)credential.CredentialBlobSize);
                    string password = Encoding.Unicode.GetString(passwordBytes);

                    return (credential.UserName, password);
                }
                finally
                {
                    // This frees the native credential even if copying throws; the returned
                    // strings are managed copies.
                    CredFree(credPtr);
                }
            }

            // A missing target or any other read failure gives an empty pair, never null.
            return (string.Empty, string.Empty);
        }

        /// <summary>
        /// 从Windows凭据管理器删除凭据
        /// </summary>
        /// <param name="targetName">目标名称</param>
        private static void DeleteCredential(string targetName)
        {
            CredDelete(targetName, CRED_TYPE.GENERIC, 0);
        }

        // Windows凭据管理器API声明
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDENTIAL
        {
            /// <summary>
            /// The layout is sequential, so these fields must stay in the native CREDENTIAL order
            /// and types; reordering would corrupt marshalling.
            /// </summary>
            public uint Flags;
            public CRED_TYPE Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public uint CredentialBlobSize;
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        /// <summary>
        /// These values match the Win32 CRED_TYPE constants; only GENERIC is used here.
        /// </summary>
        private enum CRED_TYPE : uint
        {
            GENERIC = 1,
            DOMAIN_PASSWORD = 2,
            DOMAIN_CERTIFICATE = 3,
            DOMAIN_VISIBLE_PASSWORD = 4,
            GENERIC_CERTIFICATE = 5,
            DOMAIN_EXTENDED = 6,
            MAXIMUM = 7,
            MAXIMUM_EX = MAXIMUM + 1000,
        }

        /// <summary>
        /// Only LOCAL_MACHINE is used by WriteCredential.
        /// </summary>
        private enum CRED_PERSIST : uint
        {
            SESSION = 1,
            LOCAL_MACHINE = 2,
            ENTERPRISE = 3
        }

        /// <summary>
        /// With SetLastError true, Marshal.GetLastWin32Error can report why a call returned false.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredWrite([In] ref CREDENTIAL credential, [In] uint flags);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredRead([In] string targetName, [In] CRED_TYPE type, [In] uint flags, out IntPtr credentialPtr);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CredDelete([In] string targetName, [In] CRED_TYPE type, [In] uint flags);

        /// <summary>
        /// CredFree takes only a pointer, so it needs no CharSet.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CredFree([In] IntPtr cred);

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="plainText">明文</param>
        /// <returns>加密后的字符串</returns>
        public static string EncryptString(string plainText)
        {
            // Null or empty input gives an empty string, not a protected blob.
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            byte[] data = Encoding.UTF8.GetBytes(plainText);
            // Entropy is null and scope is CurrentUser, so only the same Windows user can
            // unprotect the result.
            byte[] encrypted = ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="cipherText">密文</param>
        /// <returns>解密后的字符串</returns>
        public static string DecryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;

            // Invalid Base64 throws FormatException, and data protected by another user or altered
            // makes Unprotect throw CryptographicException.
            byte[] encrypted = Convert.FromBase64String(cipherText);
            byte[] data = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }
    }
}
