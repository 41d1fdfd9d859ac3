/*
 * Holds the shared RichTextBox and round source; Round reads through RoundAccessor, so that must
 * be set first.
 */
using System.Windows.Controls;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class TelnerenAccessor
    {
        public TelnerenAccessor()
        {
        }

        public RichTextBox Document { get; set; }

        internal Application_Round_Accessor RoundAccessor { get; set; }
        public long Round { get { return RoundAccessor.Round; } }
    }
}
