using System;
using System.IO;
using Syrira.Infra.CommonExtensions;
using DateTimeExtensions = Syrira.Infra.CommonExtensions.DateTimeExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
	internal static class RecentFileDateExtensions
	{
		/// <summary>
		/// Tries last access, then last write, then folder creation time; falls back to now minus
		/// defaultDaysAgo, 30 days by default.
		/// </summary>
		internal static DateTime RecentDocumentFileDate(this FileInfo fileInfo, int defaultDaysAgo = 30)
		{
			if(fileInfo.LastAccessTime.IsInRelevantTimePeriod())
			{
				return fileInfo.LastAccessTime;
			}
			if(fileInfo.LastWriteTime.IsInRelevantTimePeriod())
			{
				return fileInfo.LastWriteTime;
			}
			var directoryInfo = fileInfo.Directory;
			if(directoryInfo != null && directoryInfo.CreationTime.IsInRelevantTimePeriod())
			{
				return directoryInfo.CreationTime;
			}
			return (DateTime.Now - TimeSpan.FromDays(defaultDaysAgo));
		}

		/// <summary>
		/// Dates at least 5000 days from now are rejected as not meaningful.
		/// </summary>
		internal static bool IsInRelevantTimePeriod(this DateTime date)
		{
			return DateTimeExtensions.RelativeToNow(date).TotalDays < 5000;
		}
	}
}
