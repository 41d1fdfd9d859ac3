/*
 * Helpers for invite input: one lowercases and trims email addresses, and the others check a full
 * name and an email address.
 */
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter.Utils
{
    public static class EmailExtensions
    {
        public static string NormalizeEmail(this string email)
        {
            return email.Trim().ToLower();
        }
    }

    public static class InviteExtensions
    {

        /// <summary>
        /// A name must contain a space that splits it into two or more parts. Because empty parts
        /// still count, "Ann " passes.
        /// </summary>
        public static bool IsValidFullName(this string text)
        {
            if (text.IsNullOrEmpty()) return false;

            const char splitBySpace = ' ';
            var splitted = text.Split(splitBySpace);

            if (splitted.IsNullOrEmpty()) return false;

            if (splitted.SafeCount() <= 1) return false;

            return true;
        }

        public static bool IsValidEmailAddress(this string email)
        {
            return EmailValidator.Instance.IsValid(email);
        }
    }

}
