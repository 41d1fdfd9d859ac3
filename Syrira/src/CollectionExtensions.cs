/*
 * String and collection helpers: one swaps a fixed sentinel string for a display heading, one
 * builds a membership map of a list against a set, and the rest each return the value list of the
 * first dictionary key containing a given substring.
 */
using System.Collections.Generic;
using System.Linq;

static class CollectionExtensions {
    
    public static string ReplaceSentinel(this string self) {
        if ((self == "DM_SEPARATOR")) {
            return "Top Phrases and Emoji's";
        }
        return self;
    }
    
    public static Dictionary<string,bool> ToContainmentMap(this List<string> self, HashSet<string> selectors) {
        Dictionary<string, bool> dict = new Dictionary<string, bool>();
        foreach (string key in self) {
            // Add throws ArgumentException when self repeats a string; for example ["a","b"] with
            // selectors {"b"} yields a→false, b→true.
            dict.Add(key, selectors.Contains(key));
        }
        return dict;
    }
    
    public static List<string> FirstIntentList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        // Matching is ordinal and case-sensitive; when several keys contain the substring, the
        // first in enumeration order wins, and with no match the default pair's Value is null.
        return dict.FirstOrDefault(x => x.Key.Contains("Intent")).Value;
    }
    
    public static List<string> FirstActionList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        return dict.FirstOrDefault(x => x.Key.Contains("Action")).Value;
    }
    
    public static List<string> FirstShiftList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        return dict.FirstOrDefault(x => x.Key.Contains("Shift")).Value;
    }
    
    public static List<string> FirstLikeList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        return dict.FirstOrDefault(x => x.Key.Contains("Like")).Value;
    }
    
    public static List<string> FirstLearnList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        return dict.FirstOrDefault(x => x.Key.Contains("Learn")).Value;
    }
    
    public static List<string> FirstSentimentList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        return dict.FirstOrDefault(x => x.Key.Contains("Sentiment")).Value;
    }
    
    public static List<string> FirstCourteousList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        return dict.FirstOrDefault(x => x.Key.Contains("Courteous")).Value;
    }
    
    public static List<string> FirstVerbosityList(this Dictionary<string, System.Collections.Generic.List<string>> dict) {
        // Any key containing the word matches, so a key like "LowVerbosity" qualifies as well.
        return dict.FirstOrDefault(x => x.Key.Contains("Verbosity")).Value;
    }
}
