using System;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Names the open document, plus the main recipient for mail hosts.
  /// </summary>
  interface IScoping_DocumentName_Sampler
  {
    String Scoping_DocumentName();
    /// <summary>
    /// Hosts without mail return an empty string here.
    /// </summary>
    string Scoping_MainEmailRecipientName();
  }
}
