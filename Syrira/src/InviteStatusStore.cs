/*
 * Keeps the invite list as a JSON dictionary from email address to invite status inside the
 * Invites configuration, and reads, adds to and updates it. Each method deserializes the whole
 * dictionary through ReadInviteStatuses and, when it writes, serializes the whole dictionary back
 * through ConfigManager.UpdateInvites.
 */
using System.Collections.Generic;
using System.Linq;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;

internal class InviteStatusStore
{
    internal static volatile InviteStatusStore Instance = new InviteStatusStore();

    private InviteStatusStore() { }

    /// <summary>
    /// Returns null, never an empty dictionary, when nothing is stored or the stored JSON holds no
    /// entries; callers test for that.
    /// </summary>
    internal Dictionary<string, SyriraInviteStatus> ReadInviteStatuses()
    {
        var Storage = ConfigManager.Instance.Invites.InviteEmailsList_DictionaryBetweenEmailsAndStatus_Json; //Key: Email / Value: Status
        if (Storage.IsNullOrEmpty()) return null;

        var Dict = Storage.JsonDeserialize<Dictionary<string, SyriraInviteStatus>>();
        if (Dict.IsNullOrEmpty()) return null;

        return Dict;
    }

    internal bool ContainsEmail(string email)
    {
        Dictionary<string, SyriraInviteStatus> CurrentDictionary = ReadInviteStatuses();

        if (CurrentDictionary.IsNullOrEmpty()) return false;

        return CurrentDictionary.ContainsKey(email);
    }

    /// <summary> Gives the invitations whose status is still the one given when they were added. </summary>
    internal string[] GetPendingEmails()
    {
        Dictionary<string, SyriraInviteStatus> CurrentDictionary = ReadInviteStatuses();
        // Null when nothing is stored; an empty array when entries exist but none is PENDING.
        if (CurrentDictionary.IsNullOrEmpty()) return null;

        //HashSet: Keep only one time the same email if found more than 1 time PENDING
        var LocalPendingUsers = new HashSet<string>();

        foreach (KeyValuePair<string, SyriraInviteStatus> item in CurrentDictionary)
        {
            string EmailAddress = item.Key;
            var Status = item.Value;

            if (Status == SyriraInviteStatus.PENDING)
            {
                LocalPendingUsers.Add(EmailAddress);
            }
        }

        return LocalPendingUsers.ToArray();
    }

    /// <summary>
    /// emails must be non-null. Known addresses keep their current status and new ones start as
    /// PENDING, so a duplicate inside emails is added once, e.g. [a, a] on an empty store yields
    /// {a: PENDING}.
    /// </summary>
    internal void AddEmails(string[] emails)
    {
        Dictionary<string, SyriraInviteStatus> CurrentDictionary = ReadInviteStatuses();

        if (CurrentDictionary.IsNullOrEmpty())
        {
            CurrentDictionary = new Dictionary<string, SyriraInviteStatus>(); //Empty Dictionary
        }

        foreach (string UserEmail in emails)
        {
            if (CurrentDictionary.ContainsKey(UserEmail))
            {
                //no change
            }
            else
            {
                CurrentDictionary.Add(UserEmail, SyriraInviteStatus.PENDING);
            }
        }

        var Invite = ConfigManager.Instance.Invites;
        Invite.InviteEmailsList_DictionaryBetweenEmailsAndStatus_Json = CurrentDictionary.JsonSerialize();
        ConfigManager.Instance.UpdateInvites(Invite, false);
    }

    /// <param name="dictionary">Key: Email / Value: Status.</param>
    internal void UpdateStatuses(Dictionary<string, SyriraInviteStatus> dictionary)
    {
        if (dictionary.IsNullOrEmpty()) return;

        Dictionary<string, SyriraInviteStatus> CurrentDictionary = ReadInviteStatuses();
        // An empty store is left as is, so statuses can only be updated for emails already in the
        // store.
        if (CurrentDictionary == null) return;

        foreach (KeyValuePair<string, SyriraInviteStatus> item in dictionary)
        {
            if (CurrentDictionary.ContainsKey(item.Key))
            {
                //Only retain Accepted Status

                if (item.Value == SyriraInviteStatus.Accepted)
                {
                    CurrentDictionary[item.Key] = item.Value;
                }
            }
            else
            {
                //SKIP: emails that we don't know are ignored
            }
        }

        var Invite = ConfigManager.Instance.Invites;
        Invite.InviteEmailsList_DictionaryBetweenEmailsAndStatus_Json = CurrentDictionary.JsonSerialize();
        ConfigManager.Instance.UpdateInvites(Invite, false);
    }
}
