using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.Threading.ThreadTypes;

internal class HostLifecycleManager
{
  /// <summary>
  /// Singleton instance
  /// </summary>
  internal static volatile HostLifecycleManager Instance = new HostLifecycleManager();


  private SuggestionPresentorWcfHost SuggestionPresentorWcf { get; set; }
  private SyriraFixedIntervalThread WcfConfigurationThread { get; set; }

  private HostLifecycleManager()
  {
  } 

  internal void Start()
  {
    var host = SuggestionPresentorWcf = new SuggestionPresentorWcfHost();

    WcfConfigurationThread = new SyriraFixedIntervalThread(CentralConfigurationRepository.Instance.Threads.GetThread(CentralThreadName.ExpStoreDataDownloader));
    // The heartbeat runs on the interval thread, so it fires only after Start has created the
    // host; it keeps that host, so a round after Stop cleared the field finds it shut down.
    WcfConfigurationThread.NewRoundEvent += (a, b) =>
    {
      host.Heartbeat(a, b);
    };
    WcfConfigurationThread.Start();
  }

  internal void Stop()
  {
    // Host is shut down before the heartbeat thread, so a final round may still reach a host that
    // is closing.
    if (SuggestionPresentorWcf != null)
    {
      SuggestionPresentorWcf.Shutdown();
      SuggestionPresentorWcf = null;
    }

    if (WcfConfigurationThread != null)
    {
      WcfConfigurationThread.Shutdown();
      // Clearing both fields makes a repeated Stop a no-op.
      WcfConfigurationThread = null;
    }
  }
}
