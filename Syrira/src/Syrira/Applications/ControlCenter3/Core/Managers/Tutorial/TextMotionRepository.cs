/*
 * Holds the UI elements of a text-typing demo and shows or hides on-screen hints naming the key
 * that accepts a suggestion. VisuallyInitialize should run before the cue methods: it makes the
 * three hint labels visible at zero opacity, so their opacity alone decides whether they show.
 * Each cue call picks one label from a VisualCueType value and fades it together with whichever
 * key images are set. The key images are optional and checked for null everywhere, while the three
 * labels are used without checks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.Threading;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    public class TextMotionRepository
    {
        public TextBlock DelayBlock { get; set; }
        public Line Caret { get; set; }

        public TextBlock TypeBlock1 { get; set; }
        public TextBlock TypeBlock2 { get; set; }
        public TextBlock TypeBlock3 { get; set; }

        public TextBlock SuggestBlock1 { get; set; }
        public TextBlock SuggestBlock2 { get; set; }
        public TextBlock SuggestBlock3 { get; set; }

        //-----------------------------------
        public Window Window { get; set; }
        public Image HelperImage_TabKey { get; set; }
        public Image HelperImage_EnterKey { get; set; }
        public Image HelperImage_RightArrowKey { get; set; }

        //-----------------------------------
        public TextBlock HelperText_PressTabToAccept_Predictions { get; set; }
        public TextBlock HelperText_PressTabToAccept_SpellingCorrections { get; set; }
        public TextBlock HelperText_PressTabToAccept_MultiWordPredictions { get; set; }


        //-----------------------------------
        public void VisuallyInitialize()
        {
            // Opacity starts at 0 and Visibility is forced to Visible, so a label hidden in markup
            // can still appear when ShowHelperCue fades it in.
            HelperText_PressTabToAccept_Predictions.Opacity = 0;
            HelperText_PressTabToAccept_Predictions.Visibility = Visibility.Visible;

            HelperText_PressTabToAccept_SpellingCorrections.Opacity = 0;
            HelperText_PressTabToAccept_SpellingCorrections.Visibility = Visibility.Visible;

            HelperText_PressTabToAccept_MultiWordPredictions.Opacity = 0;
            HelperText_PressTabToAccept_MultiWordPredictions.Visibility = Visibility.Visible;

            if (HelperImage_TabKey != null) HelperImage_TabKey.Opacity = 0;
            if (HelperImage_EnterKey != null) HelperImage_EnterKey.Opacity = 0;
            if (HelperImage_RightArrowKey != null) HelperImage_RightArrowKey.Opacity = 0;
        }

        /// <summary>
        /// Every key image that is set fades in, whatever the cue, and only the label depends on
        /// cue. The images start before the label is looked up, so an unknown cue throws after they
        /// have already begun fading.
        /// </summary>
        public void ShowHelperCue(VisualCueType cue)
        {
            if (HelperImage_TabKey != null) AnimationServices.FadeIn(HelperImage_TabKey, 1, () => { });
            if (HelperImage_EnterKey != null) AnimationServices.FadeIn(HelperImage_EnterKey, 1, () => { });
            if (HelperImage_RightArrowKey != null) AnimationServices.FadeIn(HelperImage_RightArrowKey, 1, () => { });
            AnimationServices.FadeIn(ConvertLabelTextBlock(cue), 1, () => { });
        }

        /// <summary>
        /// Hiding takes 0.01 s against the 1 s show, so hints vanish almost at once. It uses the
        /// same image-then-label order as ShowHelperCue.
        /// </summary>
        public void HideHelperCue(VisualCueType cue)
        {
            if (HelperImage_TabKey != null) AnimationServices.FadeOut(HelperImage_TabKey, 0.01, () => { });
            if (HelperImage_EnterKey != null) AnimationServices.FadeOut(HelperImage_EnterKey, 0.01, () => { });
            if (HelperImage_RightArrowKey != null) AnimationServices.FadeOut(HelperImage_RightArrowKey, 0.01, () => { });
            AnimationServices.FadeOut(ConvertLabelTextBlock(cue), 0.01, () => { });

        }


        /// <summary>
        /// Maps each of the three cue values to its label. Any other value throws
        /// ArgumentOutOfRangeException naming the cue parameter.
        /// </summary>
        TextBlock ConvertLabelTextBlock(VisualCueType cue)
        {
            switch (cue)
            {
                case VisualCueType.PressTabToAccept_Predictions:
                    return HelperText_PressTabToAccept_Predictions;
                case VisualCueType.PressTabToAccept_SpellingCorrections:
                    return HelperText_PressTabToAccept_SpellingCorrections;
                case VisualCueType.PressTabToAccept_MultiWordPredictions:
                    return HelperText_PressTabToAccept_MultiWordPredictions;
                default:
                    throw new ArgumentOutOfRangeException("cue", cue, null);
            }
        }


    }
}
