namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// The highest personal level the user was already congratulated on.
    /// </summary>
    public class NotificationState_PersonalTimeAward
    {
        public int NotifiedRecord { get; set; }

        internal bool ShouldCelebrateRecord(int level)
        {
            return level > NotifiedRecord;
        }

        internal void Set_NotifiedRecord(int level)
        {
            NotifiedRecord = level;
        }
    }
}
