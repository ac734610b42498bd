/*
 * STAND-IN for the maker's licence module m1, which cannot be had here. Only what LicMan and pdfa
 * call: new M1(appId, 0, mode) and V().
 * Mode 3 gives this machine's code: 16 characters of A-Z0-9 computed from its network addresses
 * and its name. Mode 4 gives the licence state, and this stand-in never grants a licence: it
 * always answers 0 (no licence).
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace m1
{
    public class M1
    {
        private const string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";

        private int mode;

        public M1(string appId, int flags, int mode)
        {
            this.mode = mode;
        }

        public object V()
        {
            switch (mode)
            {
                case 3:
                    return MachineCode();
                case 4:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        private static string MachineCode()
        {
            string addresses = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => a.Trim('0').Length > 0)
                .OrderBy(a => a));
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + addresses));
            return new string(hash.Take(16).Select(b => Chars[b % Chars.Length]).ToArray());
        }
    }
}
