/*
 * Holds the invite-earned day count last recorded for a notification, so a newer count can be
 * compared against it; the value is exposed as a public read-write property.
 */
using System.Web.Script.Serialization;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Corpus.Common.Collaboration;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
  public class NotificationState_InviteDaysEarned
  {
    private int mCurrentDaysEarned;

    public int CurrentDaysEarned
    {
      get { return mCurrentDaysEarned; }
      set { mCurrentDaysEarned = value; }
    }

    internal void AssignDaysEarned(int currentDaysEarned)
    {
      CurrentDaysEarned = currentDaysEarned;
    }

    internal bool IsAboveDaysEarned(int currentDaysEarned)
    {
      // Strictly greater: with 3 stored, an input of 3 gives false and an input of 4 gives true.
      return currentDaysEarned > CurrentDaysEarned;
    }
  }
}
