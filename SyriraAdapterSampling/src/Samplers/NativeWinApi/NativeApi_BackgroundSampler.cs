using System.Linq;
using System.Drawing;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.NativeWinApi 
{
    /// <summary>
    /// NativeApi_BackgroundSampler
    /// </summary>
    public static class NativeApi_BackgroundSampler
    {
        /// <summary>
        /// EvaluateBackgroundRGBColor
        /// </summary>
        /// <param name="caret"></param>
        /// <returns></returns>
        public static int EvaluateBackgroundRGBColor(this Point caret)
        {
            // The caret is ignored and white (0xFFFFFF) is always returned.
            return 16777215; 
        }

        /// <summary>
        /// Capture Screen
        /// </summary>
        private static Bitmap CaptureScreen(int x, int y, int width, int height, int leftOffset, int topOffset)
        {
            Size size = new Size(width, height);
            Bitmap screenShot = new Bitmap(
                size.Width, 
                size.Height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Copy Section from Screen
            using (Graphics g = Graphics.FromImage(screenShot))
            {
                // The copy starts at the given point minus the offsets and fills the whole bitmap;
                // the caller owns and disposes the bitmap.
                g.CopyFromScreen(
                    x - leftOffset,
                    y - topOffset,
                    0, 
                    0,
                    size,
                    CopyPixelOperation.SourceCopy);
            }

            return screenShot;
        }

        /// <summary>
        /// EvaluteTheme
        /// </summary>
        private static ThemeMode EvaluteTheme(Bitmap img)
        {
            // Thresholds on the mean brightness, clamped to [0.3, 0.7], then counts pixels on each
            // side; a tie counts as Dark.
            int brightCount = 0;
            int darkCount = 0;

            // Calculate Threshold
            double amountBright = 0;
            for(int j=0; j<img.Height; j++){
                for(int i=0; i<img.Width; i++){
                    amountBright += img.GetPixel(i, j).GetBrightness();
                }
            }
            // An empty image divides by zero, giving NaN; every comparison then fails, so all
            // pixels count as dark.
            amountBright = amountBright / (img.Width*img.Height);
            // Clamping keeps mostly-uniform images splittable; for example, a mean of 0.9 becomes
            // a threshold of 0.7.
            amountBright = amountBright < 0.3 ? 0.3 : amountBright;
            amountBright = amountBright > 0.7 ? 0.7 : amountBright;

            // Paint
            for(int j=0; j<img.Height; j++)
            {
                for(int i=0; i<img.Width; i++)
                {
                    if(img.GetPixel(i, j).GetBrightness() > amountBright)
                    {
                        // Pixels are overwritten in place, so the caller's bitmap ends up black
                        // and white.
                        img.SetPixel(i, j, Color.White);		
                        brightCount++;
                    }
                    else
                    {
                        img.SetPixel(i, j, Color.Black);
                        darkCount++;
                    }
                }
            }
	
            // Return Theme
            if(brightCount > darkCount)
            {
                return ThemeMode.Bright;
            }
            else
            {
                return ThemeMode.Dark;
            }
        }
    }
}
