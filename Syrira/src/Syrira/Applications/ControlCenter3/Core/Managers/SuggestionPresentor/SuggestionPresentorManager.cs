/*
 * Singleton with no state of its own; Start and Shutdown only start and stop the
 * HostLifecycleManager singleton.
 */
namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor
{
	public class SuggestionPresentorManager
	{
		public static volatile SuggestionPresentorManager Instance = new SuggestionPresentorManager();

		private SuggestionPresentorManager()
		{
		}

		public void Start()
		{
			HostLifecycleManager.Instance.Start();
		}

		public void Shutdown()
		{
			HostLifecycleManager.Instance.Stop();
		}
	}
}
