// Stand-in for the host's plug-in SDK: the attributes that declare actions and activities.
using System;

namespace BelveNex.Plugins
{
    public enum ActivityType { Action, Logic, Loop }

    public enum LicenseType { None, Standard, Professional }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionAttribute : Attribute
    {
        public string Tag { get; set; }
        public Type DefaultActivity { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionMetadataAttribute : Attribute
    {
        public Type ResourceClass { get; set; }
        public int HelpId { get; set; }
        public string TitleResource { get; set; }
        public string DescriptionResource { get; set; }
        public string KeywordsResource { get; set; }
        public string LicenseId { get; set; }
        public LicenseType LicenseNeeded { get; set; }
    }

    /// <summary>
    /// Renames an attribute of an old step (From) to the name the binders read (To).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ParameterMapAttribute : Attribute
    {
        public string From { get; set; }
        public string To { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Id { get; set; }
        public Type BelongsTo { get; set; }
        public Type BinderType { get; set; }
        public string DefaultAttribute { get; set; }
        public ActivityType Type { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityMetadataAttribute : Attribute
    {
        public Type ResourceClass { get; set; }
        public string LabelResource { get; set; }
        public string TitleResource { get; set; }
        public string CategoryResource { get; set; }
        public string KeywordsResource { get; set; }
        public int HelpId { get; set; }
    }

    /// <summary>
    /// An old step reaches the activity through its own tag (ActionTag), or through the attribute
    /// (Selector) whose value names the activity's id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LegacyActivityAttribute : Attribute
    {
        public string ActionTag { get; set; }
        public string Selector { get; set; }
    }
}

namespace BelveNex.Utilities.Common
{
    /// <summary>
    /// Stand-in for the host's enum markup: Parameter is the value a step stores for the member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMarkupAttribute : Attribute
    {
        public string Parameter { get; set; }
        public Type ResourceClass { get; set; }
    }
}

namespace BelveNex.Resources.Plugins.Common
{
    /// <summary>
    /// Stand-in for the host's shared resources; it holds no texts, so labels fall back to names.
    /// </summary>
    public class R
    {
    }
}
