/*
 * Turns a host ID plus an application ID into a dash-grouped license string and back. Enc takes a
 * seed from the current second and shifts each character through a 36-symbol substitution table by
 * that seed plus the character's position. It prefixes the seed as a letter, so Dec can strip the
 * dashes, read the seed back and reverse the shift.
 */
using System;

namespace LicMan
{
    class Manual
    {
        private const string hostChars1 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
        private const string hostChars2 = "JBYZPWV3SNXIEMAGFL458HT601RCDO729QUK";

        /// <summary>
        /// Example: at second 23 the seed c is 3, so the prefix is (char)77 and the character at
        /// position i becomes hostChars2[(its index in hostChars1 + 3 + i) % 36]. The grouping
        /// needs at least 15 characters after the prefix.
        /// </summary>
        private string Enc(string s)
        {
            DateTime now = DateTime.Now;
            int c = now.Second % 10;
            string r = "";
            for (int i = 0; i < s.Length; i++)
                r += hostChars2[(hostChars1.IndexOf(s[i]) + c + i) % 36];

            r = ((char)(74 + c)) + r;
            r = r.Substring(0, 5) + "-" + r.Substring(5, 5) + "-" + r.Substring(10, 5) + "-" + r.Substring(15);
            return r;
        }

        private string Dec(string s)
        {
            s= s.Replace("-","");
            int c = s[0] - 74;
            s = s.Substring(1);
            string r = "";
            for (int i = 0; i < s.Length; i++)
                r += hostChars1[(hostChars2.IndexOf(s[i]) + 72 - c - i) % 36];

            return r;
        }

        public string GetLic(string hostID, string appID){

            string lic = hostID + appID;
            return (Enc(lic));
        }

        public void GetIDs(string lic, out string hostID, out string appID)
        {
            string r = Dec(lic);
            hostID = r.Substring(0, 16);
            appID = r.Substring(16);
        }
    }
}
