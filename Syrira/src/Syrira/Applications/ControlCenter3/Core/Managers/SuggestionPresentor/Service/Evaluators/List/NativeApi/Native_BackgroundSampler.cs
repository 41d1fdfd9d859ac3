/*
 * Judges whether the screen area at a given point is dark or light and returns black or white as a
 * packed RGB integer. EvaluateBackgroundRGBColor captures a 75 by 15 pixel region whose top-left
 * corner is the point, using FetchArea. It then passes the region to Sample, which turns each
 * pixel black or white against a clamped mean brightness and takes a majority vote. The captured
 * bitmap is disposed once the vote is done.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Syrira.Adapter.Sampling.Samplers.NativeWinApi;

namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Evaluators.List.NativeApi
{
    public static class Native_BackgroundSampler
    {


        /// <summary>
        /// Returns 0 when the sampled area is judged dark and 16777215 otherwise.
        /// </summary>
        public static int EvaluateBackgroundRGBColor(this System.Drawing.Point caret)
        {



            ThemeMode mode;
            using (var area = FetchArea(caret.X, caret.Y, 75, 15, 0, 0))
                mode = Sample(area);


            if (mode == ThemeMode.Dark)
            {
                //Black
                return 0;
            }
            else
            {
                //White
                return 16777215;
            }



        }



        /// <summary>
        /// Both offsets are subtracted from the source position, so passing zeros copies the screen
        /// starting exactly at (x, y); the caller owns and must dispose the returned bitmap.
        /// </summary>
        private static Bitmap FetchArea(int x, int y, int width, int height, int offsetX, int offsetY)
        {
            var instantiationSize = new Size(width, height);
            var instantiationBitmap = new Bitmap(
                instantiationSize.Width,
                instantiationSize.Height,
                PixelFormat.Format32bppArgb);
            using (var gfxInstance = Graphics.FromImage(instantiationBitmap))
            {
                gfxInstance.CopyFromScreen(x - offsetX, y - offsetY, 0, 0, instantiationSize, CopyPixelOperation.SourceCopy);
            }
            return instantiationBitmap;
        }

        /// <summary>
        /// Makes two passes: the first averages the brightness of every pixel, and the second
        /// counts pixels above or below that average.
        /// </summary>
        private static ThemeMode Sample(Bitmap bitmap)
        {
            int white = 0, black = 0;
            double average = 0;


            //this three for row could not be optimized even with multithreading, as swapping overhead + out of array issue(let's just let z-stride be the optimal solution and not enter the multithreading complexity) = more overhead


            for (int i = 0; i < bitmap.Height; i++)
            {
                for (int j = 0; j < bitmap.Width; j++)
                {
                    average += bitmap.GetPixel(j, i).GetBrightness();
                }
            }

            average /= (bitmap.Width * bitmap.Height);
            // Keeping the threshold within 0.3 to 0.7 matters for flat areas: a solid white area
            // averages 1.0 and would otherwise fail the strict greater-than test and be counted
            // black, but clamped to 0.7 it counts all white; a solid dark area at 0.1 becomes 0.3
            // and counts all black.
            average = average < 0.3 ? 0.3 : average;
            average = average > 0.7 ? 0.7 : average;

            for (int i = 0; i < bitmap.Height; i++)
            {
                for (int j = 0; j < bitmap.Width; j++)
                {
                    if (bitmap.GetPixel(j, i).GetBrightness() > average)
                    {
                        // The pixels are overwritten in place, but only the two counters affect
                        // the result.
                        bitmap.SetPixel(j, i, Color.White);
                        white++;
                    }
                    else
                    {
                        bitmap.SetPixel(j, i, Color.Black);
                        black++;
                    }
                }
            }



            // A tie counts as Dark.
            if (white > black)
                return ThemeMode.Bright;
            else
                return ThemeMode.Dark;
        }



    }

}
