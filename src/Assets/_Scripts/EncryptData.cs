/*
 * For each level from 1 to LevelButtonManager.levelCount, Start reads Map/LevelNNN.xml relative to
 * the working directory, DES-encrypts the text and writes it to Assets/Resources/Map/LevelNNN.txt.
 * EncryptString and DecryptString are inverses: UTF-8 text becomes DES ciphertext written as
 * hyphen-separated hex pairs, and back again with the same key.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

public class EncryptData : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        for (int i = 1; i <= LevelButtonManager.levelCount; i++)
        {
            string levelName = i.ToString();
            // Zero-pads to three digits: 7 gives Level007, 42 gives Level042, 123 gives Level123.
            if (levelName.Length == 1)
                levelName = "Level00" + levelName;
            else if (levelName.Length == 2)
                levelName = "Level0" + levelName;
            else
                levelName = "Level" + levelName;
            //Read----
            FileStream readFS = new FileStream(@"Map/" + levelName + ".xml", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(readFS);
            string xmlResult = sr.ReadToEnd();
            sr.Close();
            readFS.Close();
            XmlDocument xmlSanggoMap = new XmlDocument();

            //將地圖文件加密后寫入
            FileStream writeFS = new FileStream(@"Assets/Resources/Map/" + levelName + ".txt", FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(writeFS);
            string result = EncryptString(xmlResult, "wwk45486");
            sw.Write(result);
            sw.Close();
            writeFS.Close();
        }
    }


    public static string EncryptString(string input, string sKey)
    {
        byte[] inputByteArray = Encoding.UTF8.GetBytes(input);
        using (DESCryptoServiceProvider DES = new DESCryptoServiceProvider())
        {
            // The key string's ASCII bytes serve as both key and IV, so it must be exactly eight
            // ASCII characters, the DES key and block size.
            DES.Key = Encoding.ASCII.GetBytes(sKey);
            DES.IV = Encoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateEncryptor();
            byte[] result = desencrypt.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
            // BitConverter.ToString renders bytes as hex pairs joined by hyphens; padding makes
            // the ciphertext at least one eight-byte block even for empty input.
            return BitConverter.ToString(result);
        }
    }

    public static string DecryptString(string input, string sKey)
    {
        // Splits the hyphenated hex back into bytes; an empty input yields one empty piece, which
        // byte.Parse rejects.
        string[] sInput = input.Split("-".ToCharArray());
        byte[] data = new byte[sInput.Length];
        for (int i = 0; i < sInput.Length; i++)
        {
            data[i] = byte.Parse(sInput[i], NumberStyles.HexNumber);
        }
        using (DESCryptoServiceProvider DES = new DESCryptoServiceProvider())
        {
            DES.Key = Encoding.ASCII.GetBytes(sKey);
            DES.IV = Encoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateDecryptor();
            byte[] result = desencrypt.TransformFinalBlock(data, 0, data.Length);
            return Encoding.UTF8.GetString(result);
        }
    }
}
