/*
 * Wraps file calls in try-style methods. Each one logs the exception message and returns false
 * instead of throwing, so download code can branch on the result. TryReplaceFile swaps a finished
 * part file into the target's place by deleting the target and then moving the source.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
static class FileHelper 
{
    private static readonly ILogger logger = TraceLogger.CreateForCaller();

    public static bool TryGetFileSize(string path, out long size)
    {
        try
        {
            FileInfo fileInfo = new FileInfo(path);
            size = fileInfo.Length;
        }
        catch (Exception e)
        {
            logger.LogVerbose(Module1.ht<string>(64221666u), path, e.Message);
            // On failure the size is reset to 0, so a missing part file makes the download start
            // from byte 0.
            size = 0L;
            return false;
        }
        return true;
    }

    public static bool TryDeleteFile(string path)
    {
        try
        {
            File.Delete(path);
        }
        catch (Exception e)
        {
            logger.LogVerbose(Module1.hq<string>(2096058601u), path, e.Message);
            return false;
        }
        return true;
    }

    public static bool TryReplaceFile(string source, string target)
    {
        // When the paths match ignoring case, nothing is touched and true is returned, because
        // deleting the target would delete the source.
        if (!target.Equals(source, StringComparison.InvariantCultureIgnoreCase))
        {
            try
            {
                // File.Delete does not throw when the target is absent, so a first download still
                // reaches the move.
                File.Delete(target);
                File.Move(source, target);
            }
            catch (Exception e)
            {
                logger.LogWarning(Module1.ht<string>(2560328967u), target, source, e.Message);
                return false;
            }
        }
        return true;
    }
}
