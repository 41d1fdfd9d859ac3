/*
 * Validates a license key in two stages through the LicenseValidator singleton: a checksum test,
 * then a test against a fixed table of checksum segments, both with a key length of five.
 */
using System;
using System.Security.Cryptography;
using System.Windows;

namespace Syrira.KeyScheme.Console.Verification
{
    public class LKSN_Manager
    {
        public static volatile LKSN_Manager Instance = new LKSN_Manager();
        private readonly static ChecksumSegment[] _metrics = new ChecksumSegment[] { new ChecksumSegment(2, 186, 24, 26), new ChecksumSegment(5, 254, 222, 248) };
        private readonly static int _key_len = 5;

        private LKSN_Manager()
        { }

        /// <summary>
        /// Returns true only when both checks pass; the segment check runs only once the checksum
        /// check has succeeded.
        /// </summary>
        public bool ValidateLicenseKey(string key)
        {
            if (!LicenseValidator.Instance.HasValidChecksum(key, _key_len))
            {
                return false;
            }

            if (!LicenseValidator.Instance.IsValidKey(key, _metrics, _key_len))
            {
                return false;
            }

            return true;
        }

    }
}
