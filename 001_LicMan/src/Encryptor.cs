/*
 * Builds the login header for the activation web service. Each instance makes a new random
 * Rijndael key and IV and encrypts the user name and the password with them once, in the
 * constructor. It then exposes both ciphertexts together with that key and IV. Get wraps one
 * instance in a using block and copies all four arrays into a Login SOAP header.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using LicMan.WebReference;

namespace LicMan
{
    class Encryptor : IDisposable
    {
        byte[] iv;
        byte[] k;
        byte[] p;
        byte[] c;
        RijndaelManaged rij;

        public byte[] IV
        { get { return iv; } }
        
        public byte[] K
        { get { return k; } }

        public byte[] P
        { get { return p; } }
        
        public byte[] C
        { get { return c; } }

        
        /// <summary>
        /// The key and IV must be generated before either Encrypt call, because Encrypt reads the k
        /// and iv fields. The user name ends up in C and the password in P.
        /// </summary>
        public Encryptor(string userName, string password)
        {
            rij = new RijndaelManaged();
            rij.GenerateIV();
            rij.GenerateKey();
            iv = rij.IV;
            k = rij.Key;
            c = Encrypt(userName);
            p = Encrypt(password);
        }

        /// <summary>
        /// Any exception from Clear is swallowed, and rij is set to null so that a second Dispose
        /// call does nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (rij != null)
                {
                    rij.Clear();
                }
                
            }
            catch
            {
            }
            rij = null;
        }

        /// <summary>
        /// The StreamWriter must be closed before ms is read, because closing it flushes the final
        /// padded block through the CryptoStream. Without that step ToArray would return a
        /// truncated ciphertext.
        /// </summary>
        private byte[] Encrypt(string text)
        {
            ICryptoTransform encryptor = rij.CreateEncryptor(k, iv);
            MemoryStream ms= new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            StreamWriter sw = new StreamWriter(cs);
            sw.Write(text);
            sw.Close();
            cs.Close();
            byte[] result=ms.ToArray();
            ms.Close();
            encryptor.Dispose();
            return result;
        }

        /// <summary>
        /// The header arrays are copied out inside the using block, and the Encryptor is disposed
        /// before the Login is returned.
        /// </summary>
        public static Login Get(string customerID, string password)
        {
            Login res;
            using (Encryptor e = new Encryptor(customerID, password))
            {
                res = new Login();
                res.C = e.C;
                res.P = e.P;
                res.I = e.IV;
                res.K = e.K;
            }
            return res;
        }
        
    }
}
