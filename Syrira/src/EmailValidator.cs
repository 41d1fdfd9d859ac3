using Syrira.Infra.CommonExtensions;
using System;
using System.Net.Mail;

internal class EmailValidator
{

    internal static volatile EmailValidator Instance = new EmailValidator();

    private EmailValidator() { }

    /// <summary>
    /// Simple validation to check if the input represents a correct email address.
    /// </summary>
    internal bool IsValid(string email)
    {
        try
        {
            // A null input throws here and the catch turns it into false.
            string trimmedEmail = email.Trim().ToLower();

            if (!IsValidList(trimmedEmail)) return false;

            MailAddress m = new MailAddress(trimmedEmail);
            // The parsed address must match the whole input, so text around a valid address is not
            // accepted.
            if (m.Address != trimmedEmail) return false; // LK-13015 Make sure that the whole text is valid and so we don't create a new email of a subset of another unvalid email

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Return a value indicating whether the input is valid in respect to its characters.
    /// </summary>
    private bool IsValidList(string text)
    {
        // Inputs of 3 characters or fewer are rejected.
        if (text.SafeLength() <= MINIMUM_SEARCH_INPUT_SIZE) return false;

        // The first character must be a letter or digit.
        if (!IsValidCharacter(text[0]))
        {
            return false;
        }

        // check against all characters, the beginning char already counted
        int domainEnders = 0;
        char previousCharThatShouldntFollowOtherIllegals = text[0];
        for (int i = 1; i < text.Length; i++)
        {
            char currentChar = text[i];

            // verify "@"
            if (currentChar == DOMAIN_STARTER)
            {
                // A second "@" makes the input invalid.
                domainEnders++;
                if (domainEnders == 2) return false;

                // "@" may not directly follow ".", "_" or "-".
                if (IsIllegalCharacter(previousCharThatShouldntFollowOtherIllegals)) return false; // something like ".@"
                previousCharThatShouldntFollowOtherIllegals = currentChar;
                continue;
            }

            // verify separator characters
            if (IsIllegalCharacter(currentChar))
            {
                // Two separators in a row are rejected, but a separator right after "@" is
                // allowed.
                if (IsIllegalCharacter(previousCharThatShouldntFollowOtherIllegals)) return false; // something like "___" or  ".__"
                previousCharThatShouldntFollowOtherIllegals = currentChar;
                continue;
            }

            // verify invalid characters
            if (!IsValidCharacter(currentChar)) return false;

            // mark as solid (valid) character, make sure to start over
            previousCharThatShouldntFollowOtherIllegals = currentChar;
        }

        return true;
    }

    /// <summary>
    /// Return true if the character passed is valid.
    /// </summary>
    private bool IsValidCharacter(char character)
    {
        // Allows any Unicode letter or digit, not only ASCII.
        return char.IsLetterOrDigit(character);
    }

    /// <summary>
    /// Return true if the character is a separator that may not follow another separator.
    /// </summary>
    private bool IsIllegalCharacter(char character)
    {
        switch (character)
        {
            case IMPLICIT_SPACE: return true;
            case UNDERSCORE: return true;
            case DOT: return true;
        }
        return false;
    }

    internal const int MINIMUM_SEARCH_INPUT_SIZE = 3;
    internal const char UNDERSCORE = '_';
    internal const char DOMAIN_STARTER = '@';
    internal const char IMPLICIT_SPACE = '-';
    internal const char DOT = '.';

}
