/*
 * Treats a text block as having hidden objects exactly when the caller says it is inside a table,
 * and reports no lockdown string.
 */
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_HiddenObjects_Sampler : ITextual_Textblock_HiddenObjects_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        public bool Textual_Current_Textblock_HavingHiddenObjects(bool insideATable)
        {
            return insideATable;
        }

        public string Textual_Current_Textblock_LockdownString()
        {
            return string.Empty;
        }
    }
}
