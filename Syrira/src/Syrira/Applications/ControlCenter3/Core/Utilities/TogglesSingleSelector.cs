/*
 * Makes a group of ToggleButtons behave like radio buttons: checking one unchecks the rest, and
 * unchecking the checked one moves the check to the next toggle in list order. The IsUpdating flag
 * stops the Checked and Unchecked events raised by these changes from setting off further changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public class TogglesSingleSelector
    {
        private List<ToggleButton> _toggles;

        private bool _isUpdating;

        public static TogglesSingleSelector Create(IEnumerable<ToggleButton> toggles)
        {
            // The sequence is copied into a list once, so toggles added to the source later are
            // not managed.
            var t = new TogglesSingleSelector {Toggles = toggles.ToList()};
            t.Init();

            return t;
        }

        private TogglesSingleSelector()
        {
        }

        public List<ToggleButton> Toggles
        {
            get { return _toggles; }
            set { _toggles = value; }
        }

        private bool IsUpdating
        {
            get { return _isUpdating; }
            set { _isUpdating = value; }
        }

        private void Init()
        {
            foreach (var toggle in Toggles)
            {
                // Each handler captures its own toggle, since a foreach variable is new on each
                // iteration.
                toggle.Checked += (a, b) =>
                    {
                        if (!IsUpdating)
                        {
                            IsUpdating = true;
                            UncheckOthers(toggle);
                            IsUpdating = false;
                        }
                    };
                toggle.Unchecked += (a, b) =>
                    {
                        if (!IsUpdating)
                        {
                            IsUpdating = true;
                            CheckNextIfNoneChecked(toggle);
                            IsUpdating = false;
                        }
                    };
            }
        }

        private void UncheckOthers(ToggleButton checkedToggle)
        {
            foreach (var toggle in Toggles)
            {
                if (toggle != checkedToggle)
                {
                    toggle.IsChecked = false;
                }
            }
        }

        private void CheckNextIfNoneChecked(ToggleButton uncheckedToggle)
        {
            for (int i = 0; i < Toggles.Count; i++)
            {
                if (Toggles[i] == uncheckedToggle)
                {
                    // Wraps around: with three toggles, unchecking index 2 checks index 0; with a
                    // single toggle it re-checks itself, so that toggle can never stay unchecked.
                    // The next toggle is checked whether or not another one already is.
                    var nextIndex = (i + 1) % Toggles.Count;
                    Toggles[nextIndex].IsChecked = true;
                }
            }
        }

        public ToggleButton GetSelectedToggle()
        {
            foreach (var toggle in Toggles)
            {
                if (toggle.IsChecked.Value)
                {
                    return toggle;
                }
            }
            // Reached when no toggle is checked, for example before the user or code has checked
            // any.
            return null;
        }
    }
}
