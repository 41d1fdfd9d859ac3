/// <summary>
/// Validates license keys in two stages. HasValidChecksum normalizes the key and requires its
/// length to be 20 plus two characters per salt word. It then compares the last four characters
/// with the checksum of everything before them. IsValidKey next reads the first 16 characters as a
/// hexadecimal long. For each ChecksumSegment, the two characters at that segment's offset must
/// equal the byte that MixByte derives from the long using the segment's selector, shift and mask.
/// Any mismatch or parse failure returns false.
/// </summary>
internal class ChecksumSegment
{
    #region

    internal int Index;
    internal byte Selector;
    internal byte Shift;
    internal byte Mask;

    internal ChecksumSegment(int index, byte selector, byte shift, byte mask)
    {
        Index = index;
        Selector = selector;
        Shift = shift;
        Mask = mask;
    }

    #endregion
}

internal class LicenseValidator
{
    #region

    private LicenseValidator()
    {
    }

    #endregion

    #region

    internal bool IsValidKey(string bareLicenseCandidate, ChecksumSegment[] constraints, int noOfHEXwordsInEmbedSalt)
    {
        bareLicenseCandidate = StringExtensions.Normalize(bareLicenseCandidate);
        if (!this.HasValidChecksum(bareLicenseCandidate, noOfHEXwordsInEmbedSalt))
        {
            return false;
        }
        long iMeatInfo;
        if (!long.TryParse(bareLicenseCandidate.Substring(0, 16), System.Globalization.NumberStyles.HexNumber, null, out iMeatInfo))
        {
            return false;
        }
        foreach (var segment in constraints)
        {
            // Checked in array order; the first segment that mismatches ends the loop with false.
            int offset = GetSegmentOffset(segment.Index);
            if (offset - 1 > bareLicenseCandidate.Length)
            {
                return false;
            }
            if (bareLicenseCandidate.Substring(offset, 2) != StringExtensions.MixByte(iMeatInfo, segment.Selector, segment.Shift, segment.Mask).ToString(Module1.ht<string>(3860367478u)))
            {
                return false;
            }
        }
        return true;
    }

    private int GetSegmentOffset(int index)
    {
        // Index 0 maps to offset 14 and index 3 to offset 20, so each segment takes the two
        // characters at its offset.
        return (index*2) + 6 + 8;
    }

    internal bool HasValidChecksum(string bareLicenseCandidate, int noOfHEXwordsInEmbedSalt)
    {
        bool isValid = false;
        string normalized = StringExtensions.Normalize(bareLicenseCandidate);
        // With two salt words the key must be exactly 24 characters; any other length fails before
        // a checksum is computed.
        if (normalized.Length == 20 + 2*noOfHEXwordsInEmbedSalt)
        {
            int checksumStart = normalized.Length - 4;
            string checksum = normalized.Substring(checksumStart, 4);
            isValid = StringExtensions.ComputeChecksum(normalized.Substring(0, checksumStart)) == checksum;
        }
        return isValid;
    }

    #endregion

    internal static volatile LicenseValidator Instance = new LicenseValidator();
}
