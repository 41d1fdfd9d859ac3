/*
 * Helpers for WPF drag-and-drop events that accept only file-system drops and hand the dropped
 * paths to a callback supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter2.Controllers.OnDemand
{
    public static class DragAndDropExtensions
    {
        /// <summary>
        /// Marking the event handled stops it routing further, so an outer element cannot overwrite
        /// the effect chosen here.
        /// </summary>
        public static void ShowDragEffect(this DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                e.Effects = DragDropEffects.All;
            else
                e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Returns without calling the callback for a null event, missing data, a non-file payload
        /// or an empty path array. Otherwise the callback receives the dropped file and folder
        /// paths as a list.
        /// </summary>
        public static void HandleDocumentsDropEvent(this DragEventArgs e, Action<System.Collections.Generic.List<string>> filesOrFolderItemsToProcess)
        {
            if (e == null || e.Data == null)
                return;
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                var fileOrFolders = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                if (fileOrFolders.IsNullOrEmpty())
                    return;
                filesOrFolderItemsToProcess(fileOrFolders.SafeToList());
            }
        }
    }
}
