using System.Windows.Controls;
using Syrira.Applications.ControlCenter3.Core.Managers;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Applications.ControlCenter3.Core.Managers.Notifications;
using Syrira.Data.ConfigurationDB;
using Syrira.Data.UserDB;
using Syrira.Infra.CommonExtensions;


using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

using AdapterName = Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef.AdapterName;
using System.Windows;

namespace Syrira.Applications.ControlCenter3.Core
{
	/// <summary>
	/// Checks run cheapest-first and any failing one returns false; the order does not change the
	/// result.
	/// </summary>
	internal static class NotificationPolicyExtensions
	{
		internal static bool ShouldShowNotification( this NotificationName a )
		{
			var ntf_type = a.ToNotificationType();

			// Notifications are not shown if the settings disable their type
			if ( ntf_type.IsDisabledBySettings() ) // Totally disabled - never shown
				return false;


			// Non-System messages have to pass additional criterions
			if ( ntf_type != NotificationType.System )
			{
				// Only non-System types are held back by user activity and the active adapter.
				if ( IsUserActivityInRange() == false ) // Setting "not to show notifications while the user is very active" placed this notification to disabled
					return false;

				if ( IsExcludedAdapterActive() == true ) // If the current adapter is one of the excluded ones, it's disabled.
					return false;
			}

			// THIS NOTIFICATION SPECIFICALLY IS DISABLED?
			if ( !Notifications_IO_Manager.Instance.IsNotificationEnabled( a ) )
				return false;

			// ENOUGH TIME PASSED SINCE THE LAST TIME THIS NOTIFICATION WAS PRESENTED?
			var how_much_time_passed_since_last = Notifications_IO_Manager.Instance.HowMuchTimePassedSinceLastNotificationHasShown( a );

			// No value means this notification was never shown, so the per-notification interval
			// is skipped entirely.
			if ( how_much_time_passed_since_last.HasValue )
			{
				var interval_time = UIParametersManager.Instance.NotificationsPresentationInterval_InDays
					[ a ];

				// Fractional days are compared, so 1.5 days passed against an interval of 2 still
				// blocks the notification.
				if ( how_much_time_passed_since_last.Value.TotalDays < interval_time )
					return false;
			}

			// ENOUGH TIME SINCE ANY OTHER NTF WAS SHOWN?
			if ( IsSubjectToCrossInterval( a ) == true )
			{
				// Measured as time elapsed since the most recent notification of any kind, so a
				// value of 2.5 hours against a 4-hour cross interval blocks this one.
				var when_the_last_ntf_was_shown = Notifications_IO_Manager.Instance.MostRecentTimeAnyNotificationWasShown();

				// if some has ever got shown - the null consition is for having them created for the first time
				if ( when_the_last_ntf_was_shown.HasValue )
				{
					var interval_time = UIParametersManager.Instance.NotificationsCrossInterval_InHours;

					var span_diff = when_the_last_ntf_was_shown.Value.TotalHours;

					if ( span_diff < interval_time )
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// These System notifications bypass the cross interval, so they can appear right after
		/// another notification.
		/// </summary>
		private static bool IsSubjectToCrossInterval( this NotificationName a )
		{
			if ( a == NotificationName.System_ChromeExtensionMissing )
				return false;

			if ( a == NotificationName.System_ChromeExtensionRequiresRefresh )
				return false;

			if ( a == NotificationName.System_ChromeExtensionUpdated )
				return false;

			if ( a == NotificationName.System_ScalingMismatch )
				return false;

			return true;
		}

		private static bool IsExcludedAdapterActive()
		{
			var curr_adapter = AdapterPeripheralsWcfClient.Instance.Data_CurrentlyActiveAdapter();

			// No active adapter means nothing is excluded.
			if ( curr_adapter.HasValue == false )
				return false;

			// The adapter value is narrowed to a byte before being cast to the WCF AdapterName
			// enum.
			var adapter_name = ( AdapterName )( byte )curr_adapter.Value;

			if ( adapter_name == AdapterName.ALI || adapter_name == AdapterName.KO_Hangul )
				return true;

			return false;
		}

		private static bool IsUserActivityInRange()
		{
			var user_activity_time = AdapterPeripheralsWcfClient.Instance.Data_UserLatestActivity(); 

			// Unknown last activity counts as out of range, which blocks every non-System
			// notification.
			if ( user_activity_time.HasValue == false )
				return false;

			// Minutes since the user's latest activity; the notification is allowed only when this
			// falls inside the configured min..max window, both ends inclusive.
			var passed_m = user_activity_time.Value.RelativeToNow().TotalMinutes;

			if ( passed_m > UIParametersManager.Instance.NotificationsUserActivityRange_MaxTime_InMinutes )
				return false;

			if ( passed_m < UIParametersManager.Instance.NotificationsUserActivityRange_MinTime_InMinutes )
				return false;

			return true;
		}

		private static bool IsDisabledBySettings( this NotificationType a )
		{
			var configuration = ConfigManager.Instance.Master;

			// Types other than Feature, Achievement and System are never disabled by these
			// settings.
			if ( a == NotificationType.Feature && configuration.Notifications_MainSettings_EnableTipsAndFeatureNotifications == false)
				return true;

			if ( a == NotificationType.Achievement && configuration.Notifications_MainSettings_EnableAchievementNotifications == false )
				return true;

			if ( a == NotificationType.System && configuration.Notifications_MainSettings_EnableEssentialSystemNotifications == false )
				return true;

			return false;
		}
	}
}
