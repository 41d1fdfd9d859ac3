namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Lets the host veto sampling while it cannot be read.
  /// </summary>
  interface IScoping_ApplicationReadiness_Sampler
  {
    bool Scoping_IsApplicationReadyForSampling();
  }
}
