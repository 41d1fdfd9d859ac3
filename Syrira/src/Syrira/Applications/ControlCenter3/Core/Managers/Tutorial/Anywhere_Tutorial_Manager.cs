/*
 * Plays the Anywhere tutorial scene as a chain of fades and typed sentences. Each step starts from
 * the completion callback of the one before, so the steps run strictly in order.
 * AnywhereMotionRepository holds every UI element the scene touches, and Create hides the parts
 * that later fade in before Run can be called. Waits are made by fading in the shared DelayBlock
 * for the wanted number of seconds and going on when that fade completes. The chain stops at an
 * Alt-click prompt and only continues, through a scripted predictive-typing demo, once the user
 * clicks that prompt with an Alt key held.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    public class Anywhere_Tutorial_Manager
    {
        //--------------------------------------------------
        AnywhereMotionRepository R { get; set; }

        //--------------------------------------------------
        public static Anywhere_Tutorial_Manager Create(AnywhereMotionRepository r)
        {
            // R has a private setter, so outside this class this factory is the only way to give a
            // manager its repository, and it always runs the visual setup first.
            var manager = new Anywhere_Tutorial_Manager { R = r };
            manager.VisuallyInitializeAll();
            return manager;
        }


        /// <summary>
        /// Sets the elements that Run later fades in to zero opacity, so each one appears only when
        /// its own fade starts. The Alt-click canvas is made visible here and is hidden again by a
        /// successful Alt-click.
        /// </summary>
        void VisuallyInitializeAll()
        {
            R.Anywhere_EntireBottomBorderBox.Opacity = 0;
            R.Anywhere_AltClickPromptBorder.Opacity = 0;
            R.Anywhere_AltClickWrappingCanvas.Visibility = Visibility.Visible;
            R.Anywhere_PredictiveTypingBorder.Opacity = 0;
            R.NativeApps_WrapPanel.Opacity = 0;
        }



        /// <summary>
        /// The order is a half-second wait, the native-apps sentence typed, the app panel faded in
        /// over 1 s, a 1 s wait, the bottom box faded in, the Anywhere sentence typed, the typing
        /// border faded in, and then the blinking prompt. completed is called only after an
        /// Alt-click finishes the typing demo, so if the user never Alt-clicks it is never called.
        /// </summary>
        public void Run(Action completed)
        {
            Delay(0.5, () =>
            {
                R.NativeApps_Sentence.Run(() =>
               {
                   AnimationServices.FadeIn(R.NativeApps_WrapPanel, 1, () =>
                   {
                       Delay(1, () =>
                       {
                           AnimationServices.FadeIn(R.Anywhere_EntireBottomBorderBox, 0.5, () =>
                           {
                               R.Anywhere_Sentence.Run(() =>
                               {
                                   AnimationServices.FadeIn(R.Anywhere_PredictiveTypingBorder, 1, () =>
                                   {
                                       AnimationServices.BlinkTextWithPartialFadeOut(R.Anywhere_AltClickPromptBorder, 1);

                                       // The handler is attached only once the prompt starts
                                       // blinking and is never removed. A click with neither Alt
                                       // key held does nothing, and the prompt keeps waiting.
                                       R.Anywhere_AltClickPromptBorder.MouseUp += (sender, args) =>
                                       {
                                           if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                                           {
                                               R.Anywhere_AltClickWrappingCanvas.Visibility = Visibility.Hidden;
                                               // The border turns white and the caret starts before
                                               // the half-second pause, so the caret is already
                                               // showing while the demo waits to type.
                                               R.Anywhere_PredictiveTypingBorder.BorderBrush = Brushes.White;
                                               R.PredictiveTypingMotion.StartCaret();

                                               R.PredictiveTypingMotion.Delay(0.5, () =>
                                               {
                                                   R.PredictiveTypingMotion.ManuallyType("Having trouble ", () =>
                                                   {
                                                       R.PredictiveTypingMotion.InlineSuggest("typing?", () =>
                                                       {
                                                           R.PredictiveTypingMotion.Delay(1, () =>
                                                           {
                                                               completed();
                                                           });
                                                       });
                                                   });
                                               });
                                           }
                                       };
                                   });
                               });
                           });
                       });
                   });
               });
            });
        }

        /// <summary>
        /// seconds is passed as the fade duration, so Delay(1, next) runs next once the one-second
        /// fade of DelayBlock completes.
        /// </summary>
        void Delay(double seconds, Action completed)
        {
            AnimationServices.FadeIn(R.DelayBlock, seconds, completed);
        }




    }





    //--------------------------------------------------
    public class AnywhereMotionRepository
    {
        public Window ListenerWindow { get; set; }
        public SentenceMotionRunner NativeApps_Sentence { get; set; }
        public WrapPanel NativeApps_WrapPanel { get; set; }
        public TextBlock DelayBlock { get; set; }
        public Border Anywhere_EntireBottomBorderBox { get; set; }
        public SentenceMotionRunner Anywhere_Sentence { get; set; }
        public Border Anywhere_AltClickPromptBorder { get; set; }
        public Border Anywhere_PredictiveTypingBorder { get; set; }
        public Canvas Anywhere_AltClickWrappingCanvas { get; set; }
        public SingleTextMotionManager PredictiveTypingMotion { get; set; }
    }
}
