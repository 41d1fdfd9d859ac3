using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.Core.Managers.Notifications
{
    /// <summary>
    /// The schedulers' own states, kept as JSON beside the notifications record and read on every
    /// call.
    /// </summary>
    public class Notifications_State_Manager
    {
        #region Singleton

        public static volatile Notifications_State_Manager Instance = new Notifications_State_Manager();

        private Notifications_State_Manager()
        {
        }

        #endregion

        #region API

        public NotificationState_InviteDaysEarned Get_InviteEarnedDays_State()
        {
            return Load().InviteDaysEarned;
        }

        public void Set_InviteEarnedDays_State(NotificationState_InviteDaysEarned state)
        {
            var states = Load();
            states.InviteDaysEarned = state;
            Save(states);
        }

        public NotificationState_PersonalTimeAward Get_PersonalTimeAward_State()
        {
            return Load().PersonalTimeAward;
        }

        public void Set_PersonalTimeAward_State(NotificationState_PersonalTimeAward state)
        {
            var states = Load();
            states.PersonalTimeAward = state;
            Save(states);
        }

        public NotificationState_RankPromotion Get_L4B_RankPromotion_State()
        {
            return Load().RankPromotion;
        }

        public void Set_L4B_RankPromotion_State(NotificationState_RankPromotion state)
        {
            var states = Load();
            states.RankPromotion = state;
            Save(states);
        }

        #endregion

        #region Internal

        private static string FilePath()
        {
            return SyriraPathExtensions.Databases_BaseDirectory().AppendPath("ControlCenter").EnsureDirectory().AppendPath("NotificationsState.json");
        }

        private static NotificationStates Load()
        {
            var path = FilePath();
            var states = path.IsFileExists() ? System.IO.File.ReadAllText(path).JsonDeserialize<NotificationStates>() : null;
            return states ?? new NotificationStates();
        }

        private static void Save(NotificationStates states)
        {
            states.JsonSerialize().WriteAllText(FilePath());
        }

        public class NotificationStates
        {
            public NotificationState_InviteDaysEarned InviteDaysEarned { get; set; } = new NotificationState_InviteDaysEarned();

            public NotificationState_PersonalTimeAward PersonalTimeAward { get; set; } = new NotificationState_PersonalTimeAward();

            public NotificationState_RankPromotion RankPromotion { get; set; } = new NotificationState_RankPromotion();
        }

        #endregion
    }
}
