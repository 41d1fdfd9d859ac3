namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// The rank the user must improve on (a smaller number is a better rank) to be congratulated;
    /// 0 until the first check records one.
    /// </summary>
    public class NotificationState_RankPromotion
    {
        public int MinimumDesiredRank { get; set; }

        internal bool IsFirstTimeChecking()
        {
            return MinimumDesiredRank == 0;
        }

        internal void SetMinimumDesiredRank(int rank)
        {
            MinimumDesiredRank = rank;
        }

        internal bool ShouldShow(int rank)
        {
            return rank < MinimumDesiredRank;
        }

        internal bool HasNeverShownNotification()
        {
            return !Notifications_IO_Manager.Instance.HasEverShownNotification(NotificationName.Achievement_L4BRankPromotion);
        }
    }
}
