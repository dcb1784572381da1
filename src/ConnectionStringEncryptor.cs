/*
 * Turns a string into Base64 DES ciphertext and back, using a key and IV read from app settings by
 * the static initializers before the class is first used. Encrypt encodes the text as UTF-8,
 * encrypts it with the provider's default CBC mode and PKCS7 padding, and Base64-encodes the
 * result. Decrypt reverses each step. Failures caught inside either method are written to the
 * console and give an empty string instead of an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.Configuration;

namespace QUASAREN.Platform
{
    public static class ConnectionStringEncryptor
    {
        /// <summary>
        /// DES requires an 8-byte key and an 8-byte IV, read from the DBStringKey and DBStringVector
        /// settings, not kept in the binary; ASCII yields one byte per character, so each must stay
        /// exactly 8 characters.
        /// </summary>
        private static string m_keyString = ConfigurationManager.AppSettings["DBStringKey"]; // Exactly 8 bytes
        private static string m_vectorString = ConfigurationManager.AppSettings["DBStringVector"]; // Exactly 8 bytes

        public const string EncryptedSetting = "DBStringEncrypted";
        public const string NPIEncryptedSetting = "NPIDBStringEncrypted";

        public static string Encrypt(String value)
        {

            Byte[] encKey;
            Byte[] encVector;
            Byte[] valueByteArray;
            Byte[] encryptedArray;

            // These calls run before the try, so a missing DBStringKey or DBStringVector setting,
            // or a null value, makes GetBytes throw here, and that exception reaches the caller.
            encKey = System.Text.Encoding.ASCII.GetBytes(m_keyString);
            encVector = System.Text.Encoding.ASCII.GetBytes(m_vectorString);
            // UTF-8 keeps every character, and gives ASCII text one byte per character.
            valueByteArray = System.Text.Encoding.UTF8.GetBytes(value);

            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(encKey, encVector), CryptoStreamMode.Write);

                cs.Write(valueByteArray, 0, valueByteArray.Length);
                // FlushFinalBlock writes the padded last block, which would otherwise be missing
                // from ms. For example, 3 input bytes pad to one 8-byte block, which is 12 Base64
                // characters, while 8 input bytes gain a full padding block, giving 16 bytes and
                // 24 characters.
                cs.FlushFinalBlock();
                encryptedArray = ms.ToArray();
                ms.Close();
                cs.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Encryption Exception: {0}", e.Message);
                return "";
            }

            return Convert.ToBase64String(encryptedArray);
        }

        public static String Decrypt(String value)
        {

            Byte[] encKey = System.Text.Encoding.ASCII.GetBytes(m_keyString);
            Byte[] encVector = System.Text.Encoding.ASCII.GetBytes(m_vectorString);

            Byte[] fromBase64Array;
            try
            {
                // A null value or text that is not valid Base64 is caught here and yields an empty
                // string.
                fromBase64Array = Convert.FromBase64String(value);
            }
            catch (Exception e)
            {
                Console.WriteLine("Value Exception: {0}", e.Message);
                return "";
            }

            String returnValue = "";

            try
            {
                MemoryStream ms = new MemoryStream();
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(encKey, encVector), CryptoStreamMode.Write);

                cs.Write(fromBase64Array, 0, fromBase64Array.Length);
                cs.FlushFinalBlock();

                Byte[] decryptedArray = ms.ToArray();

                // Ciphertext made with another key, or altered, usually fails the padding check in
                // FlushFinalBlock and ends in the catch. An encrypted empty string also decrypts
                // to empty, so the result alone cannot tell that case from a failure.
                returnValue = System.Text.Encoding.UTF8.GetString(decryptedArray);
                ms.Close();
                cs.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Decryption Exception: {0}", e.Message);
                returnValue = "";
            }
            
            return returnValue;
        }


    }
}
