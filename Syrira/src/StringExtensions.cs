/*
 * Helpers for license strings. Normalize turns null into empty, trims, upper-cases and removes two
 * fixed substrings. ComputeChecksum keeps two Fletcher-style running sums and formats them as
 * text. MixByte derives one byte from a long by shifting and masking. ComputeHash folds a string
 * into a polynomial hash with multiplier 31.
 */
using System;

internal static class StringExtensions
{
    #region

    internal static long ComputeHash(this string text)
    {
        // Null and empty both hash to 0; otherwise "ab" gives 97*31+98 = 3105.
        if (string.IsNullOrEmpty(text))
        {
            return 0;
        }

        long hash = 0;
        for (int length = text.Length, i = 0; i < length; i++)
        {
            hash = hash * 31 + text[i];
        }
        return hash;
    }

    internal static string Normalize(this string licenseCandidate)
    {
        if (licenseCandidate == null)
        {
            licenseCandidate = string.Empty;
        }
        return licenseCandidate.Trim().ToUpper().Replace(Module1.hq<string>(1314373820u), string.Empty).Replace(Module1.hp<string>(1364454637u), string.Empty);
    }

    internal static byte MixByte(this long value, byte selector, byte shift, byte mask)
    {
        // C# binds & tighter than ^. Even selectors therefore XOR the low byte of
        // value>>rightShift with (value>>secondShift)|mask, and odd selectors XOR it with
        // (value>>secondShift)&mask. The byte cast then keeps the low 8 bits.
        int rightShift = selector % 31;
        int secondShift = shift % 7;
        long result;
        if (selector % 2 == 0)
        {
            result = value >> rightShift & 255 ^ (value >> secondShift | mask);
        }
        else
        {
            result = value >> rightShift & 255 ^ value >> secondShift & mask;
        }
        return (byte)result;
    }

    internal static string ComputeChecksum(this string text)
    {
        ushort sum2 = 86;
        ushort sum1 = 175;
        ushort checksum;
        if (text.Length > 0)
        {
            for (int i = 0; i < text.Length; i++)
            {
                // A character above 255 (which Convert.ToByte refuses) matches no checksum.
                if (text[i] > 255) return string.Empty;
                sum1 += Convert.ToByte(text[i]);
                // Subtracting 255 acts as a modulo step. For "A": sum1 is 175+65 = 240 and sum2 is
                // 86+240 = 326, which becomes 71, so the packed value is 71*256+240.
                if (sum1 > 255)
                {
                    sum1 -= 255;
                }
                sum2 += sum1;
                if (sum2 > 255)
                {
                    sum2 -= 255;
                }
            }
        }
        // sum2 fills the high byte and sum1 the low byte; empty text packs only the starting
        // values.
        checksum = (ushort)((sum2 << 8) + sum1);
        return checksum.ToString(Module1.hp<string>(1326343915u));
    }

    #endregion
}
