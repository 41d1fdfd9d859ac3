using System;

namespace Syrira.Research.DeepLink.Console.Core
{
    public class DocumentToLearn
    {
        public string Language3Iso { get; set; }

        public string DocumentPath { get; set; }

        public string DocumentContent { get; set; }

        public DateTime LastEdited { get; set; }
    }
}
