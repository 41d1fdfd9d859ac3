using System;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Adapter.Sampling.Factory
{
  /// <summary>
  /// Helpers for host version strings.
  /// </summary>
  public static class VersionsExtensions
  {
    /// <summary>
    /// Checks only the major part: "14.0.7015" gives "14", which is true; "15.0" is false; null or
    /// empty is false.
    /// </summary>
    public static bool IsOffice2010Version(this string versionString)
    {
      if (versionString.IsNullOrEmpty())
      {
        return false;
      }
      var majorVersion = versionString.Split('.')[0];
      return majorVersion == "14";
    }
  }
}
