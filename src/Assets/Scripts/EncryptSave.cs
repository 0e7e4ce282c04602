/*
 * セーブデータ暗号化用
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Static pair that turns text into Base64 AES-CBC ciphertext and back; both methods build
/// identical cipher settings, so Decrypt only reads output made by Encrypt.
/// </summary>
public class EncryptSave {

    /// <summary>
    /// Turned into the IV with UTF-8; it must come to exactly 16 bytes to match BlockSize 128, or
    /// the assignment throws.
    /// </summary>
    private const string AesIV = @"PLACEHOLDER_IV__"; //AESの初期化ベクトルに使用する秘密文字列
    /// <summary>
    /// Also UTF-8 encoded; its byte count becomes the key length, so it must be a valid AES size of
    /// 16, 24 or 32 bytes.
    /// </summary>
    private const string AesKey = @"PLACEHOLDER_KEY_"; //Rijndaelキーに使用する秘密文字列

    public static string Encrypt(string text)
    {
        using var rijndael = new RijndaelManaged
        {
            BlockSize = 128,
            KeySize = 128,
            IV = System.Text.Encoding.UTF8.GetBytes(AesIV),   // AesIVの文字列をバイト配列化してセット
            Key = System.Text.Encoding.UTF8.GetBytes(AesKey), // AesKeyの文字列をバイト配列化してセット
            Padding = PaddingMode.PKCS7,                      //パディング
            Mode = CipherMode.CBC,                            //暗号利用モード
        };

        using var encryptor = rijndael.CreateEncryptor(); //暗号取得に必要なキー等を取得
        using var encryptStream = new MemoryStream();     //メモリストリームを作成して引数.textを暗号化
        using var cryptoStream = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);
        var data = System.Text.Encoding.UTF8.GetBytes(text);
        cryptoStream.Write(data, 0, data.Length);
        // Writes the last block with PKCS7 padding; without it ToArray would miss that block. A
        // 5-byte input gives 16 bytes of ciphertext, a 16-byte input gives 32.
        cryptoStream.FlushFinalBlock();

        //暗号化したデータをbyte型配列化し、それをstring型へと変換
        var cryptBytes = encryptStream.ToArray();
        return Convert.ToBase64String(cryptBytes);
    }

    //復号化
    public static string Decrypt(string cryptText)
    {
        using var rijndael = new RijndaelManaged
        {
            BlockSize = 128,
            KeySize = 128,
            IV = System.Text.Encoding.UTF8.GetBytes(AesIV),
            Key = System.Text.Encoding.UTF8.GetBytes(AesKey),
            Padding = PaddingMode.PKCS7,
            Mode = CipherMode.CBC,
        };

        //復号に必要なキー等を取得
        using var decryptor = rijndael.CreateDecryptor();

        //暗号化した文字列をbyteへと変換し、取得宣言したbyte型配列のサイズを確保する。
        var cryptBytes = Convert.FromBase64String(cryptText);
        // The ciphertext length is an upper bound, since removing the padding leaves the plaintext
        // 1 to 16 bytes shorter.
        var bytes = new byte[cryptBytes.Length];

        //復号化
        using var cryptStream = new MemoryStream(cryptBytes);
        using var decryptStream = new CryptoStream(cryptStream, decryptor, CryptoStreamMode.Read);
        // Read can return fewer bytes than asked, so the loop adds them up until it returns 0, and
        // readTotal ends as the true plaintext length. A wrong key or bad padding throws here; bad
        // Base64 throws above.
        int readTotal = 0, readNow;
        while ((readNow = decryptStream.Read(bytes, readTotal, bytes.Length - readTotal)) > 0) readTotal += readNow;

        //復号化したbyte配列をstring型配列に戻してUTF8変換した上でreturn
        return System.Text.Encoding.UTF8.GetString(bytes, 0, readTotal);
    }
}
