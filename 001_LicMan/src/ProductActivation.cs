/*
 * Creates a web service client and attaches an encrypted Login header, but only when a customer ID
 * is given.
 */
using LicMan.WebReference;

namespace LicMan
{
    static class ProductActivation
    {
        public static Service GetInstance(string customerID, string password)
        {
            Service svc = new Service();
            if (!string.IsNullOrEmpty(customerID))
            {
                svc.LoginValue = Encryptor.Get(customerID, password);
            }
            return svc;
        }

    }
}
