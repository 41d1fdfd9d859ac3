using System;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Checks the current block for hidden objects that could affect its text.
  /// </summary>
  interface ITextual_Textblock_HiddenObjects_Sampler
  {
    bool Textual_Current_Textblock_HavingHiddenObjects(bool insideATable);
    String Textual_Current_Textblock_LockdownString();
  }
}
