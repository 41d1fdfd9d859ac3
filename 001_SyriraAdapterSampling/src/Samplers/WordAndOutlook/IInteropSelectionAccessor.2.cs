using System;
using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
  /// <summary>
  /// Gives Word selection access along with the round for caching.
  /// </summary>
  internal interface IInteropSelectionAccessor
  {
    long Round { get; }

    /// <summary>
    /// Selection work goes through this callback so the accessor controls how the COM object is
    /// reached.
    /// </summary>
    void WorkWithSelection(Action<Selection> action);
  }
}
