namespace Syrira.Applications.ControlCenter3.Core.Managers.Categories.Custom
{
    /// <summary>
    /// Where a custom category button belongs on the categories page: the user's own categories or
    /// those shared with the network.
    /// </summary>
    public enum CustomCategoryType
    {
        Local,

        Shared
    }
}
