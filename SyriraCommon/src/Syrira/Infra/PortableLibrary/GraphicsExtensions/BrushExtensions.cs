namespace Syrira.Infra.PortableLibrary.GraphicsExtensions
{
    #region

    using System.Windows.Media;

    #endregion

    public static class BrushExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// True when the brush colour is closer to white than to black (perceived luminance above half).
        /// </summary>
        public static bool IsBrushBrightColored(this SolidColorBrush brush)
        {
            var c = brush.Color;
            return 0.299 * c.R + 0.587 * c.G + 0.114 * c.B > 127.5;
        }

        #endregion
    }
}
