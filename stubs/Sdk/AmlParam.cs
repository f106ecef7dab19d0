// Stand-in for the host's plug-in SDK: the attributes of one AML tag, read and written by name.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BelveNex.Utilities.Common;

namespace BelveNex.Plugins
{
    /// <summary>
    /// Attribute names are matched without regard to case, as AML tags are. Booleans are written
    /// YES or NO; enum members as their EnumMarkup parameter, else their name.
    /// </summary>
    public class AmlParam
    {
        private readonly XElement element;

        public AmlParam(string tag)
        {
            element = XElement.Parse(tag);
        }

        public string TagName
        {
            get { return element.Name.LocalName; }
        }

        private XAttribute Find(string name)
        {
            return element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Has(string name)
        {
            return Find(name) != null;
        }

        public string GetString(string name)
        {
            return GetString(name, string.Empty);
        }

        public string GetString(string name, string defaultValue)
        {
            XAttribute attribute = Find(name);
            return attribute == null ? defaultValue : attribute.Value;
        }

        public bool GetBoolean(string name)
        {
            return GetBoolean(name, false);
        }

        public bool GetBoolean(string name, bool defaultValue)
        {
            XAttribute attribute = Find(name);
            if (attribute == null) return defaultValue;
            string value = attribute.Value.Trim();
            return new[] { "yes", "true", "1", "on" }.Any(v => v.Equals(value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Without a default given, the default is the enum's first member.
        /// </summary>
        public T GetEnum<T>(string name, bool required) where T : struct
        {
            return GetEnum(name, (T)FirstMember(typeof(T)), required);
        }

        private static object FirstMember(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)[0].GetValue(null);
        }

        public T GetEnum<T>(string name, T defaultValue) where T : struct
        {
            return GetEnum(name, defaultValue, false);
        }

        /// <summary>
        /// A missing attribute gives the default, or throws when required; a value that names no
        /// member gives the default.
        /// </summary>
        public T GetEnum<T>(string name, T defaultValue, bool required) where T : struct
        {
            XAttribute attribute = Find(name);
            if (attribute == null)
            {
                if (required) throw new MissingRequiredParameterException(name);
                return defaultValue;
            }
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (string.Equals(attribute.Value, ParameterOf(field), StringComparison.OrdinalIgnoreCase))
                    return (T)field.GetValue(null);
            }
            return defaultValue;
        }

        private static string ParameterOf(FieldInfo field)
        {
            EnumMarkupAttribute markup = field.GetCustomAttribute<EnumMarkupAttribute>();
            return markup != null && markup.Parameter != null ? markup.Parameter : field.Name;
        }

        /// <summary>
        /// A null value removes the attribute.
        /// </summary>
        public void Set(string name, string value)
        {
            XAttribute attribute = Find(name);
            if (attribute != null) attribute.Remove();
            if (value != null) element.Add(new XAttribute(name, value));
        }

        /// <summary>
        /// An optional (not required) setting is left out when empty.
        /// </summary>
        public void Set(string name, string value, bool required)
        {
            Set(name, !required && string.IsNullOrEmpty(value) ? null : value ?? string.Empty);
        }

        public void Set(string name, bool value)
        {
            Set(name, value, false);
        }

        /// <summary>
        /// A value equal to the default is left out, since reading the missing attribute gives it.
        /// </summary>
        public void Set(string name, bool value, bool defaultValue)
        {
            Set(name, value == defaultValue ? null : value ? "YES" : "NO");
        }

        public void Set(string name, Enum value)
        {
            Set(name, ParameterOf(value.GetType().GetField(value.ToString())));
        }

        /// <summary>
        /// An optional (not required) setting is left out when it is the enum's first member, the
        /// default that reading the missing attribute gives.
        /// </summary>
        public void Set(string name, Enum value, bool required)
        {
            if (!required && value.Equals(FirstMember(value.GetType()))) Set(name, (string)null);
            else Set(name, value);
        }

        public override string ToString()
        {
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
