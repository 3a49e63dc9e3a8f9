// Stand-in for the maker's licence server, which decides whether a licence key is valid and can't be
// had here. It refuses every key: no licence is ever activated, and none has an expiry date.
using System;

namespace LansaTra.Helpers
{
    static class LicenseServer
    {
        /// <summary>
        /// The date the licence runs to when the server accepts the key; null when it refuses it.
        /// </summary>
        public static DateTime? Validate(string productCode, string licensee, string clientID, string licenseKey)
        {
            return null;
        }
    }
}
