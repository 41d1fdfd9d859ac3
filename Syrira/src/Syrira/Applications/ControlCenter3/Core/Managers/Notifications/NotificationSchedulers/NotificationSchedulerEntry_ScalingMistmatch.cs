/*
 * Decides whether the scaling-mismatch notification's conditions hold: more than one monitor, the
 * DpiSupportUtility checks not both passing, and per-monitor DpiValue registry entries under the
 * current user that differ. The nested ScalingRegistryReader gathers one value per monitor subkey
 * from the 32-bit view and, on a 64-bit OS, the 64-bit view. The check then counts distinct
 * values, and any missing, partial or failed read yields false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Syrira.Applications.ControlCenter3.Core.Managers.Collaboration;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing;
using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Data.ConfigurationDB;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.Threading;
using Syrira.Model.Semantix.IO;
using Microsoft.Win32;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications.NotificationSchedulers
{
  public class NotificationSchedulerEntry_ScalingMistmatch : AbsNotificationScheduler
  {
    internal override NotificationName GetNotificationName()
    {
      return Managers.Notifications.NotificationName.System_ScalingMismatch;
    }

    protected override bool Internal_IsNotificationMeetingItsConditions()
    {
      return IsThereAMismatchInScalingAcrossScreens();
    }

    protected static bool IsThereAMismatchInScalingAcrossScreens()
    {
      if (SystemInformation.MonitorCount <= 1)
        return false;

      // When both DpiSupportUtility checks pass, no mismatch is reported.
      if (DpiSupportUtility.IsWindowsVersionSupportsDpiScaling() && DpiSupportUtility.AllOfficeAdaptersSupportScaling())
        return false;

      var scalingListPerScreen = ScalingRegistryReader.Instance.ReadSubKeyValues(@"Control Panel\Desktop\PerMonitorSettings", "DpiValue");

      // A null result comes from a registry read that threw and is treated the same as no data.
      if (scalingListPerScreen.IsNullOrEmpty())
        return false;

      if (scalingListPerScreen.SafeCount() <= 1)
        return false;

      // Values are compared only when there is exactly one registry entry per connected monitor;
      // any other count gives false.
      if (scalingListPerScreen.Count != SystemInformation.MonitorCount)
        return false;

      // Example: three entries with values A, A and B give two distinct values, so a mismatch is
      // reported.
      if (scalingListPerScreen.DistinctProperty(s => s.Value).SafeCount() > 1)
      {
        return true;
      }

      return false;
    }

    internal class ScalingRegistryReader
    {
      internal static volatile ScalingRegistryReader Instance = new ScalingRegistryReader();

      private List<RegistryKey> mBaseKeys;

      private ScalingRegistryReader()
      {
      }

      /// <summary>
      /// Base keys are opened on the first call and kept for the reader's lifetime.
      /// </summary>
      private List<RegistryKey> BaseKeys()
      {
        if (mBaseKeys == null)
        {
          mBaseKeys = new List<RegistryKey>();
          // The 32-bit view is always added, and the 64-bit view only on a 64-bit OS, so the same
          // subkeys can be found twice.
          mBaseKeys.Add(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32));

          if (Environment.Is64BitOperatingSystem)
          {
            mBaseKeys.Add(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64));
          }
        }

        return mBaseKeys;
      }

      public Dictionary<string, string> ReadSubKeyValues(string keyPath, string valueName)
      {
        try
        {
          var valuesPerSubKey = new Dictionary<string, string>();

          foreach (var baseKey in BaseKeys())
          {
            if (baseKey == null || baseKey.SubKeyCount == 0)
              continue;

            using (var parentKey = baseKey.OpenSubKey(keyPath))
            {
              if (parentKey == null || parentKey.SubKeyCount == 0)
                continue;

              foreach (var subKeyName in parentKey.GetSubKeyNames())
              {
                using (var subKey = parentKey.OpenSubKey(subKeyName))
                {
                  if (subKey == null || subKey.ValueCount == 0)
                    continue;

                  // The value name is matched case-insensitively, and the first match is taken.
                  var matchingValueName = subKey.GetValueNames().FirstOrDefault(name => name.IgnoreCaseEquals(valueName));

                  // The first view read wins for each subkey name; a later view's entry for the
                  // same subkey is skipped, so no monitor is counted twice.
                  if (matchingValueName != null && !valuesPerSubKey.ContainsKey(subKeyName))
                  {
                    valuesPerSubKey.Add(subKeyName, subKey.GetValue(matchingValueName).ToString());
                  }
                }
              }
            }
          }

          return valuesPerSubKey;
        }
        catch
        {
          // Any registry error discards partial results and returns null.
          return null;
        }
      }
    }
  }
}
