namespace Syrira.Infra.CommonUtilities
{
    #region

    using System;
    using System.IO;
    using System.Text;

    #endregion

    /// <summary>
    /// Reads the target path of a Windows shortcut (.lnk) file from its binary form (Shell Link format).
    /// </summary>
    public static class ResolveShortcutHelper
    {
        #region Constants

        private const int HasLinkTargetIdList = 0x1;

        private const int HasLinkInfo = 0x2;

        private const int VolumeIdAndLocalBasePath = 0x1;

        private const int CommonNetworkRelativeLinkAndPathSuffix = 0x2;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the shortcut's target path. Throws InvalidDataException when the file is not a shortcut
        /// or holds no target path.
        /// </summary>
        public static string ResolveShortcut(string lnkPath)
        {
            var data = File.ReadAllBytes(lnkPath);
            if (data.Length < 0x4C || BitConverter.ToInt32(data, 0) != 0x4C)
            {
                throw new InvalidDataException("Not a shortcut file: " + lnkPath);
            }

            var flags = BitConverter.ToInt32(data, 0x14);
            var offset = 0x4C;
            if ((flags & HasLinkTargetIdList) != 0)
            {
                offset += 2 + BitConverter.ToUInt16(data, offset);
            }

            if ((flags & HasLinkInfo) == 0)
            {
                throw new InvalidDataException("Shortcut holds no target path: " + lnkPath);
            }

            var headerSize = BitConverter.ToInt32(data, offset + 4);
            var infoFlags = BitConverter.ToInt32(data, offset + 8);
            var suffix = ReadString(data, offset + BitConverter.ToInt32(data, offset + 24), false);
            if (headerSize >= 0x24)
            {
                var unicodeSuffixOffset = BitConverter.ToInt32(data, offset + 32);
                if (unicodeSuffixOffset != 0)
                {
                    suffix = ReadString(data, offset + unicodeSuffixOffset, true);
                }
            }

            if ((infoFlags & VolumeIdAndLocalBasePath) != 0)
            {
                var basePath = ReadString(data, offset + BitConverter.ToInt32(data, offset + 16), false);
                if (headerSize >= 0x24 && BitConverter.ToInt32(data, offset + 28) != 0)
                {
                    basePath = ReadString(data, offset + BitConverter.ToInt32(data, offset + 28), true);
                }

                return basePath + suffix;
            }

            if ((infoFlags & CommonNetworkRelativeLinkAndPathSuffix) != 0)
            {
                var networkLink = offset + BitConverter.ToInt32(data, offset + 20);
                var netName = ReadString(data, networkLink + BitConverter.ToInt32(data, networkLink + 8), false);
                return suffix.Length == 0 ? netName : netName.TrimEnd('\\') + "\\" + suffix;
            }

            throw new InvalidDataException("Shortcut holds no target path: " + lnkPath);
        }

        #endregion

        #region Methods

        private static string ReadString(byte[] data, int start, bool unicode)
        {
            var end = start;
            if (unicode)
            {
                while (end + 1 < data.Length && (data[end] != 0 || data[end + 1] != 0))
                {
                    end += 2;
                }

                return Encoding.Unicode.GetString(data, start, end - start);
            }

            while (end < data.Length && data[end] != 0)
            {
                end++;
            }

            return Encoding.Default.GetString(data, start, end - start);
        }

        #endregion
    }
}
