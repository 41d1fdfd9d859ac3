using Microsoft.Win32;

namespace Syrira.Central.Controller.Core.Services.FileAssociation
{
    /// <summary>
    /// One file-extension association in HKEY_CLASSES_ROOT: the extension key names the file
    /// type's ID (its default value), and the ID's key holds the type's description.
    /// </summary>
    public class SyriraFileAssociationServices
    {
        private readonly string Extension;

        public SyriraFileAssociationServices(string extension)
        {
            Extension = extension;
        }

        public bool Exists
        {
            get
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(Extension))
                {
                    return key != null;
                }
            }
        }

        public string ID
        {
            get { return DefaultValue(Extension); }
        }

        public string Description
        {
            get
            {
                var id = ID;
                return string.IsNullOrEmpty(id) ? null : DefaultValue(id);
            }
        }

        /// <summary>
        /// Removes the extension key and the file type it names.
        /// </summary>
        public void Delete()
        {
            var id = ID;
            if (!string.IsNullOrEmpty(id))
            {
                Registry.ClassesRoot.DeleteSubKeyTree(id, false);
            }
            Registry.ClassesRoot.DeleteSubKeyTree(Extension, false);
        }

        private static string DefaultValue(string keyName)
        {
            using (var key = Registry.ClassesRoot.OpenSubKey(keyName))
            {
                return key?.GetValue(null) as string;
            }
        }
    }
}
