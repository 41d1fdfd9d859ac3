/*
 * Keeps the last progress percentage and label seen, and the time either of them last changed.
 * Feed compares a new response with these values, updates all three and returns true only on a
 * change; that result decides when the tray manager raises ProgressChanged.
 * ProgressResponseExtensions supplies the no-progress test and the percentage computation used
 * here and by the manager.
 */
using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
using Syrira.Infra.CommonExtensions;
using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers.TrayProgressBar
{
    public class TrayProgressEventArgs
    {
        DateTime mLastChangeTimestamp = DateTime.Now - TimeSpan.FromDays(1);
        public DateTime LastChangeTimestamp
        {
            get { return mLastChangeTimestamp; }
            set { mLastChangeTimestamp = value; }
        }

        double mProgressPercentageValue = 0;
        public double ProgressPercentageValue
        {
            get { return mProgressPercentageValue; }
            set { mProgressPercentageValue = value; }
        }

        string mProgressLabelString = null;
        public string ProgressLabelString
        {
            get { return mProgressLabelString; }
            set { mProgressLabelString = value; }
        }

        public bool Feed(PeripheralsProgressResponse progress)
        {
            double progressPercentage = progress.GetPercentComplete();
            string progressString = progress.ProgressLabelString;
            // The first non-empty label always differs from the initial null, so the first real
            // response always counts as a change and refreshes the timestamp.
            if (this.ProgressPercentageValue != progressPercentage ||
                this.ProgressLabelString != progressString)
            {
                LastChangeTimestamp = DateTime.Now;
                ProgressPercentageValue = progressPercentage;
                ProgressLabelString = progressString;
                return true;
            }
            return false;
        }
    }
}

internal static class ProgressResponseExtensions
{
    internal static bool IsNoProgress(this PeripheralsProgressResponse progress)
    {
        // No progress means a null response, a null or empty label, or a total of 0 items.
        return progress == null || progress.ProgressLabelString.IsNullOrEmpty() || progress.TotalItemsToProcess == 0;
    }

    internal static double GetPercentComplete(this PeripheralsProgressResponse progress)
    {
        if (progress == null)
        {
            return 0;
        }

        // Equal counts give exactly 100, e.g. 5 of 5. Other counts, e.g. 2 of 8, go to the Percent
        // extension.
        if (progress.CurrentlyProcessedItems == progress.TotalItemsToProcess)
        {
            return 100;
        }
        return progress.CurrentlyProcessedItems.Percent(progress.TotalItemsToProcess);
    }
}
