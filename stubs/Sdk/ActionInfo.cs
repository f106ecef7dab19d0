// Stand-in for the host's plug-in SDK: the base classes of actions and activities.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace BelveNex.Plugins
{
    public abstract class ActionInfo
    {
        public virtual string CryptPassphrase
        {
            get { return string.Empty; }
        }

        public virtual void DeclareExceptions(IList<BelveNexException> exceptions)
        {
        }

        protected abstract Type[] GetActivityOrder();

        /// <summary>
        /// The activity types in the order the host offers them.
        /// </summary>
        public Type[] Activities
        {
            get { return GetActivityOrder(); }
        }

        public virtual string UpgradeAML(string strTagline, int MajorVersion, int MinorVersion, int ReleaseVersion)
        {
            return strTagline;
        }
    }

    public class DescribeStepArgs
    {
        public DescribeStepArgs(AmlParam param, GenericBinder binder)
        {
            Param = param;
            Binder = binder;
            Builder = new StringBuilder();
        }

        public AmlParam Param { get; private set; }
        public GenericBinder Binder { get; private set; }
        public StringBuilder Builder { get; private set; }
    }

    public abstract class ActivityInfo
    {
        public ActivityAttribute Attribute
        {
            get { return GetType().GetCustomAttribute<ActivityAttribute>(); }
        }

        public string Id
        {
            get { return Attribute.Id; }
        }

        /// <summary>
        /// A new binder of the activity's binder type, or null when it has none.
        /// </summary>
        public GenericBinder CreateBinder()
        {
            Type type = Attribute.BinderType;
            return type == null ? null : (GenericBinder)Activator.CreateInstance(type);
        }

        public virtual string GetStepDescription(AmlParam p)
        {
            return string.Empty;
        }

        public virtual void DescribeStep(DescribeStepArgs args)
        {
            args.Builder.Append(GetStepDescription(args.Param));
        }
    }

    public static class ResourceText
    {
        /// <summary>
        /// The named text of a resource class (a class with a static ResourceManager), or null.
        /// </summary>
        public static string Get(Type resourceClass, string name)
        {
            if (resourceClass == null || name == null) return null;
            PropertyInfo manager = resourceClass.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (manager == null) return null;
            return ((System.Resources.ResourceManager)manager.GetValue(null, null)).GetString(name);
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The label of an enum member: the text named type name plus member name in the member's
        /// resource class, else the member name.
        /// </summary>
        public static string GetLabel(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            var markup = field == null ? null : field.GetCustomAttribute<BelveNex.Utilities.Common.EnumMarkupAttribute>();
            string text = markup == null ? null : ResourceText.Get(markup.ResourceClass, value.GetType().Name + name);
            return text ?? name;
        }
    }
}
