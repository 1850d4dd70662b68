/*
 * Converts strings to and from Base64 ciphertext using Triple DES in ECB mode, keyed by the MD5
 * hash of the UTF-8 key. Decrypt only reverses Encrypt when it is given the same key string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class EnCode
{
    //Mã hóa
    public static string Encrypt(string source, string key)
    {
        TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();
        MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
        // MD5 always yields 16 bytes, a valid Triple DES key length, so a key string of any length
        // works.
        byte[] keyBytes = hashMD5.ComputeHash(Encoding.UTF8.GetBytes(key));
        DES.Key = keyBytes;
        DES.Mode = CipherMode.ECB;
        byte[] arr = Encoding.UTF8.GetBytes(source);
        string str_Encrypted = Convert.ToBase64String(DES.CreateEncryptor().TransformFinalBlock(arr, 0, arr.Length));
        return str_Encrypted;
    }

    //Giải mã
    public static string Decrypt(string encodedText, string key)
    {
        TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();
        MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
        byte[] keyBytes = hashMD5.ComputeHash(Encoding.UTF8.GetBytes(key));
        DES.Key = keyBytes;
        DES.Mode = CipherMode.ECB;
        // Input that is not valid Base64 throws a FormatException here.
        byte[] b = Convert.FromBase64String(encodedText);
        string str_Decrypted = Encoding.UTF8.GetString(DES.CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
        return str_Decrypted;
    }
}
