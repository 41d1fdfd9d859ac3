using System;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Exposes the caret block and its neighbours. Hosts with no neighbour return empty text and
  /// index -1.
  /// </summary>
  interface ITextual_Textblock_Sampler
  {
    String Textual_Previous_Textblock_Text();
    int Textual_Previous_Textblock_Index();

    String Textual_Current_Textblock_Text();
    int Textual_Current_Textblock_Index();

    String Textual_Next_Textblock_Text();
    int Textual_Next_Textblock_Index();
  }
}
