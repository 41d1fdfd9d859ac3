using System.Windows;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
  /// <summary>
  /// Reports the rich-text editor as ready unless its window is minimized. The result is cached per
  /// round.
  /// </summary>
  internal class Telneren_SelectionBased_ApplicationReadinessSampler : IScoping_ApplicationReadiness_Sampler
  {
    public CachedParameter<bool> Readiness = new CachedParameter<bool>();

  #region IScoping_ApplicationReadiness_Sampler Members

    public TelnerenAccessor Accessor { get; set; }

    public bool Scoping_IsApplicationReadyForSampling()
    {
      // The window state is read on the editor's thread, at most once per round.
      if (Readiness.ShouldEvaluate(Accessor.Round))
      {
        SmartOfficeRunner.Run(
            GetType().Name + "|Scoping_IsApplicationReadyForSampling",
            () =>
                    Accessor.Document.CrossThreadExecute(
                        () =>
                            {
                              // Minimized is the only state treated as not ready; normal and
                              // maximized windows both count as ready.
                              var isSuspended = Window.GetWindow(Accessor.Document).WindowState == WindowState.Minimized;
                              Readiness.SetValue(!isSuspended, Accessor.Round);
                            }));
      }
      return Readiness.Value;
    }

  #endregion
  }
}
