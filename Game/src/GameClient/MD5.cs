using System.Text;

namespace GameClient
{
    /// <summary>
    /// Password digest sent at login and account creation instead of the password itself.
    /// </summary>
    class MD5
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 bytes of str (32 characters); null counts as "".
        /// </summary>
        public static string GetMd5Str(string str)
        {
            byte[] data = Encoding.UTF8.GetBytes(str ?? string.Empty);
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(data);
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
