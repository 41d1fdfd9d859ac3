/*
 * Builds a machine identifier from two sources: the MachineGuid value under the Windows
 * cryptography key in the 64-bit HKLM registry view, and the UUID that WMI reports for
 * Win32_ComputerSystemProduct. Each source is stripped to letters and digits and lowercased. The
 * registry part is put first, then the two are joined and MD5-hashed into a 32-character lowercase
 * hex string. A source that fails quietly adds an empty string, and the result is empty only when
 * both fail. The shared Instance computes the value on first request and caches it.
 */
using Syrira.Infra.PortableLibrary.CoreExtensions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;

namespace Syrira.Infra.CommonUtilities.Metadata
{
    public class MachineIDGenerator
    {
        /// <summary>
        /// The private constructor leaves this as the only instance, and callers reach the
        /// generator through it.
        /// </summary>
        public static volatile MachineIDGenerator Instance = new MachineIDGenerator();

        private MachineIDGenerator() { }

        /// <summary>
        /// Holds the computed ID. Null means it has not been computed yet.
        /// </summary>
        string m_CachedMachineID { get; set; }

        public string EvaluateMachineID()
        {
            // An empty result is not null, so it is cached like any other value and never computed
            // again.
            if (m_CachedMachineID == null)
            {
                m_CachedMachineID = InternallyEvaluateMachineID();
            }

            return m_CachedMachineID;
        }

        string InternallyEvaluateMachineID()
        {

            // Order matters here: the registry GUID comes first in the joined string, so swapping
            // the two sources would change the hash.
            var guid=NormalizeIDString(FetchWindowsGUID());
            var msdUUID=NormalizeIDString(FetchMachineUUID());

            var mixed = guid + msdUUID;

            // This is reached only when both sources yielded nothing, and no hash of an empty
            // string is produced.
            if (mixed.IsNullOrEmpty())
            {
                return String.Empty;
            }

            var hashed = MD5Hash(mixed);


            if (hashed.IsNullOrEmpty())
            {
                return String.Empty;
            }

            return hashed;
        }

        string FetchWindowsGUID()
        {
            string value = "";
            try
            {
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    // A missing key, a missing value or a non-string value all end up as an empty
                    // string through the null-conditional call and the cast.
                    value = (key?.GetValue("MachineGUID") as string).EmptyStringInCaseOfNull();
                }
            }
            catch (Exception)
            {
                value = "";
            }

            return value;
        }

        private string FetchMachineUUID()
        {
            string value = "";
            try
            {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystemProduct"))
                using (ManagementObjectCollection rows = mos.Get())
                {
                    // If WMI returns several rows, their UUIDs are appended in order. A row
                    // without a UUID adds nothing.
                    foreach (ManagementObject mo in rows)
                    {
                        using (mo)
                            value += mo["UUID"]?.ToString();
                    }
                }
            }
            catch (Exception) { }

            return value;
        }


        /// <summary>
        /// Keeps only letters and digits and lowercases them; for example "{AB12-cd34}" becomes
        /// "ab12cd34". Char.IsLetterOrDigit also keeps non-ASCII letters.
        /// </summary>
        string NormalizeIDString(string s)
        {
            if (s.IsNullOrEmpty()) return String.Empty;

            var strippedChars = new List<char>();

            foreach (var c in s)
            {
                if (Char.IsLetterOrDigit(c))
                {
                    strippedChars.Add(c);
                }
            }

            var value = new string(strippedChars.ToArray());

            value = value.ToLower();

            return value;
        }

        string MD5Hash(string s)
        {
            var csp = new System.Security.Cryptography.MD5CryptoServiceProvider();

            // ASCII encoding turns any non-ASCII character into '?' before hashing.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(s);

            bytes = csp.ComputeHash(bytes);

            string value = "";

            // Each of the 16 hash bytes is written as two lowercase hex digits, for example 0x0A
            // becomes "0a", which gives 32 characters.
            foreach (byte bite in bytes)
            {
                value += bite.ToString("x2");
            }

            return value;
        }

    }
}
