/*
 * Lets the caller's import or export function work on a copy in the temp folder instead of the
 * real file. SafeImportAction copies the source to the temp path and passes that path to the
 * importer. SafeExportAction lets the exporter write the temp path and then copies it over the
 * destination. Both return false when a copy fails or the function returns false, and clean up the
 * temp location only on success.
 */
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Logging;
using Syrira.Infra.CommonExtensions;
using System;
using System.IO;

namespace Syrira.Applications.ControlCenter2.Extensions
{
    public static class TemporaryFileExtensions
    {
        public static Boolean SafeImportAction(this string importPath, Func<string, bool> importerFunc)
        {
            // The temp path reuses importPath's file name inside the temp folder; it is null if
            // building it threw, in which case File.Copy throws and the method returns false.
            string tempFilePath = importPath.CreateTemporaryFile();

            try
            {
                File.Copy(importPath, tempFilePath);
            }
            catch
            {
                return false;
            }

            if (!importerFunc(tempFilePath))
            {
                return false;
            }

            tempFilePath.SafeDeleteOfTemporaryFile();
            return true;
        }

        public static Boolean SafeExportAction(this string exportPath, Func<string, bool> exporterFunc)
        {
            string tempFilePath = exportPath.CreateTemporaryFile();

            if (!exporterFunc(tempFilePath))
            {
                return false;
            }

            try
            {
                // overwrite: true lets the export replace an existing destination instead of
                // throwing.
                File.Copy(tempFilePath, exportPath, overwrite: true);
            }
            catch
            {
                return false;
            }

            tempFilePath.SafeDeleteOfTemporaryFile();
            return true;
        }

        private static string CreateTemporaryFile(this String path)
        {
            try
            {
                string filename = path.GetOnlyFilenameWithExtension();
                return ControlCenterFileSystemManager.Instance.GetTempFolder().AppendPath(filename);
            }
            catch
            {
                return null;
            }
        }

        private static void SafeDeleteOfTemporaryFile(this string path)
        {
            try
            {
                // Deletes the whole directory holding the temp file, not just the file; errors are
                // ignored.
                path.GetParentDirectory().DeleteEntireDirectory();
            }
            catch
            {
            }
        }
    }
}
