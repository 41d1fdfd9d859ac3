/*
 * Runs a fixed, ordered pipeline of presentation steps that fill one output request for a
 * suggestion shown over a window, and caches the last successful input and output. Present first
 * checks whether the new input matches the cached one field by field; if so it returns the cached
 * output and no step runs. Otherwise every step is given the same window, input and fresh output,
 * then applied in list order. A step that fails or throws ends the run with null and leaves the
 * cache unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.In;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Logger = Syrira.Applications.ControlCenter3.Core.Managers.Logging.ControlCenterLoggerExtensions;

internal class SuggestionPresentationCoordinator
{
    /// <summary>
    /// Present calls Apply in list order, so the order set in InitSuggestionHandlers is the order
    /// the steps run.
    /// </summary>
    private List<PresentationStepBase> _PresentationHandlers;
    /// <summary>
    /// Holds the input and output of the last run in which every step succeeded; a failed or thrown
    /// run never overwrites them.
    /// </summary>
    private In_PresentSuggestion _LastInput;
    private Out_SuggestionPresentorRequest _LastOutput;

    private SuggestionPresentationCoordinator()
    {
        InitSuggestionHandlers();
    }

    private List<PresentationStepBase> PresentationHandlers
    {
        get { return _PresentationHandlers; }
        set { _PresentationHandlers = value; }
    }

    private In_PresentSuggestion LastInput
    {
        get { return _LastInput; }
        set { _LastInput = value; }
    }

    private Out_SuggestionPresentorRequest LastOutput
    {
        get { return _LastOutput; }
        set { _LastOutput = value; }
    }

    private void InitSuggestionHandlers()
    {
        // Replaces any previous list, and the Add order below is the run order.
        PresentationHandlers = new List<PresentationStepBase>();
        PresentationHandlers.Add(new FlowDirectionStep());
        PresentationHandlers.Add(new RenderingModeStep());
        PresentationHandlers.Add(new FontStep());
        PresentationHandlers.Add(new ContentStep());
        PresentationHandlers.Add(new TextBlockSizeStep());
        PresentationHandlers.Add(new CaretPositionStep());
        PresentationHandlers.Add(new BackgroundColorStep());
    }

    public Out_SuggestionPresentorRequest Present(Window window, In_PresentSuggestion input)
    {
        return SafeCodeRunner.Run<Out_SuggestionPresentorRequest>(delegate
        {
            var output = new Out_SuggestionPresentorRequest();

            // A repeat of the last successful input returns the very same output object handed out
            // before, not a copy.
            if (SuggestionIndendticalToLast(input))
                return LastOutput;

            // Every step is wired before the first Apply, so all of them write into one shared
            // request object.
            PresentationHandlers.ForEach(item =>
            {
                item.OverlayWindow = window;
                item.SuggestionInput = input;
                item.PresenterRequest = output;
            });
            foreach (var presentator in PresentationHandlers)
            {
                try
                {
                    // A false answer stops the pipeline: later steps are skipped, null is
                    // returned, and the cache keeps its older values.
                    if (presentator.Apply() == false)
                    {
                        return null;
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and turned into a null result for this call.
                    Logger.Error(StringExtentions.SafeFormat("PresentSuggestion.Exception:{0}", e.ToString()));
                    return null;
                }

            }

            // Reached only when every step returned true.
            LastInput = input;
            LastOutput = output;
            return output;
        });
    }

    private bool SuggestionIndendticalToLast(In_PresentSuggestion input)
    {
        // With nothing cached yet, or a null input, the answer is always false, which forces a
        // full run.
        if (LastInput == null || input == null)
            return false;
        In_PresentSuggestion i = LastInput;

        if (i.Suggestion != input.Suggestion)
            return false;

        if (i.FontName != input.FontName || i.FontIsItalic != input.FontIsItalic)
            return false;

        if (i.InsideATable != input.InsideATable)
            return false;

        if (i.IsBackgroundDetectionRequired != input.IsBackgroundDetectionRequired)
            return false;

        if (i.IsSpellingCorrection != input.IsSpellingCorrection)
            return false;

        if (i.AdapterName != input.AdapterName)
            return false;

        // Font size is matched within 0.0001, so 12.00005 against 12.0 counts as equal; the other
        // fields here must match exactly.
        if (i.FontSize.IsWithinEpsilonDistance(input.FontSize, 0.0001f) == false)
            return false;

        if (i.ZoomFactor != input.ZoomFactor)
            return false;

        if (i.TextBlock_CaretPositionInBlock != input.TextBlock_CaretPositionInBlock)
            return false;

        // Through the null-conditional access, two absent override positions compare equal, while
        // an absent one against a present one differs.
        if (i.Override_CaretPosition?.X != input.Override_CaretPosition?.X || i.Override_CaretPosition?.Y != input.Override_CaretPosition?.Y)
            return false;

        if (i.TextBlock_FullText != input.TextBlock_FullText)
            return false;

        if (i.PredictionMode != input.PredictionMode)
            return false;

        if (i.TextDirection != input.TextDirection)
            return false;

        // The word arrays are compared element by element only when both inputs have one; if
        // either is null, this field does not change the result.
        if (i.TextBlock_Wordgram != null && input.TextBlock_Wordgram != null)
        {
            if (i.TextBlock_Wordgram.Length != input.TextBlock_Wordgram.Length)
                return false;
            for (int j = 0; j < i.TextBlock_Wordgram.Length; j++)
            {
                if (i.TextBlock_Wordgram[j] != input.TextBlock_Wordgram[j])
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The single shared instance, built when the type is initialised; the private constructor
    /// makes this the only way to obtain one.
    /// </summary>
    internal static volatile SuggestionPresentationCoordinator Instance = new SuggestionPresentationCoordinator();
}
