using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encodes saved values: AES with the key held here, as Base64 text. An empty string, which
/// PlayerPrefs gives for an absent key, decodes to "N/A".
/// </summary>
[Serializable]
public class SecurityCode
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("zjb-hlzd-sms-cjs");
    private static readonly byte[] iv = Encoding.UTF8.GetBytes("pfz-sdtz-jbzd-16");

    public string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
        }
    }

    public string Decrypt(string text)
    {
        if (text == "") return "N/A";
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
        }
    }
}
