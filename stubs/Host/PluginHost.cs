// Stand-in for the host program: loads the plug-in, lists its catalogue and describes task steps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelveNex.Plugins;

namespace BelveNex.Host
{
    public class PluginHost
    {
        /// <summary>
        /// The licence this host holds; an action that needs more is refused. No setting changes it.
        /// </summary>
        public const LicenseType HeldLicense = LicenseType.Standard;

        private readonly List<ActionInfo> actions = new List<ActionInfo>();
        private readonly Dictionary<Type, ActionInfo> owners = new Dictionary<Type, ActionInfo>();
        private readonly List<Type> activities = new List<Type>();

        public PluginHost(Assembly plugin)
        {
            foreach (Type type in plugin.GetTypes().Where(t => typeof(ActionInfo).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var action = (ActionInfo)Activator.CreateInstance(type);
                actions.Add(action);
                foreach (Type activity in action.Activities)
                    if (!owners.ContainsKey(activity)) owners[activity] = action;
            }
            activities.AddRange(plugin.GetTypes().Where(t => typeof(ActivityInfo).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>() != null));
        }

        public static PluginHost Load(string path)
        {
            return new PluginHost(Assembly.LoadFrom(path));
        }

        private static string Text(Type resourceClass, string name)
        {
            return ResourceText.Get(resourceClass, name) ?? name;
        }

        public static string Tag(ActionInfo action)
        {
            return action.GetType().GetCustomAttribute<ActionAttribute>().Tag;
        }

        public void Catalog(TextWriter output)
        {
            foreach (ActionInfo action in actions)
            {
                var meta = action.GetType().GetCustomAttribute<ActionMetadataAttribute>();
                var declared = action.GetType().GetCustomAttribute<ActionAttribute>();
                output.WriteLine("{0}: {1} - {2}", Tag(action), Text(meta.ResourceClass, meta.TitleResource), Text(meta.ResourceClass, meta.DescriptionResource));
                output.WriteLine("  default activity: {0}; licence needed: {1}", declared.DefaultActivity.GetCustomAttribute<ActivityAttribute>().Id, meta.LicenseNeeded);
                var exceptions = new List<BelveNexException>();
                action.DeclareExceptions(exceptions);
                foreach (BelveNexException e in exceptions)
                    output.WriteLine("  exception {0}: {1}", e.Code, e.Message);
                foreach (Type activity in action.Activities)
                {
                    var info = activity.GetCustomAttribute<ActivityMetadataAttribute>();
                    output.WriteLine("  activity {0}: {1} - {2} ({3})", activity.GetCustomAttribute<ActivityAttribute>().Id,
                        Text(info.ResourceClass, info.LabelResource), Text(info.ResourceClass, info.TitleResource), Text(info.ResourceClass, info.CategoryResource));
                }
            }
        }

        /// <summary>
        /// The activity a step names: among its action's activities by ACTIVITY, by a legacy
        /// selector attribute or the default; else by a legacy tag; else an activity that belongs
        /// to no action, by its id.
        /// </summary>
        private Type FindActivity(AmlParam p, out ActionInfo action)
        {
            string tag = p.TagName;
            action = actions.FirstOrDefault(a => Tag(a).Equals(tag, StringComparison.OrdinalIgnoreCase));
            if (action != null)
            {
                Type found = ById(action.Activities, p);
                return found ?? action.GetType().GetCustomAttribute<ActionAttribute>().DefaultActivity;
            }
            Type activity = activities.FirstOrDefault(t => t.GetCustomAttribute<LegacyActivityAttribute>() != null
                && tag.Equals(t.GetCustomAttribute<LegacyActivityAttribute>().ActionTag, StringComparison.OrdinalIgnoreCase))
                ?? ById(activities.Where(t => t.GetCustomAttribute<ActivityAttribute>().BelongsTo == null), p);
            if (activity != null) owners.TryGetValue(activity, out action);
            return activity;
        }

        private static Type ById(IEnumerable<Type> candidates, AmlParam p)
        {
            foreach (Type type in candidates)
            {
                string id = type.GetCustomAttribute<ActivityAttribute>().Id;
                var legacy = type.GetCustomAttribute<LegacyActivityAttribute>();
                if (id.Equals(p.GetString("ACTIVITY"), StringComparison.OrdinalIgnoreCase)
                    || (!p.Has("ACTIVITY") && legacy != null && legacy.Selector != null && id.Equals(p.GetString(legacy.Selector), StringComparison.OrdinalIgnoreCase)))
                    return type;
            }
            return null;
        }

        /// <summary>
        /// Describes one step: its sentence, and the tag its binder saves.
        /// </summary>
        public string[] Describe(string tagLine)
        {
            foreach (ActionInfo a in actions)
                tagLine = a.UpgradeAML(tagLine, 0, 0, 0);
            var p = new AmlParam(tagLine);
            ActionInfo action;
            Type type = FindActivity(p, out action);
            if (type == null)
                throw new InvalidOperationException("No action or activity answers to tag " + p.TagName + ".");
            if (action != null)
            {
                var meta = action.GetType().GetCustomAttribute<ActionMetadataAttribute>();
                if (meta.LicenseNeeded > HeldLicense)
                    throw new InvalidOperationException(string.Format("{0} needs a {1} licence, which this host does not hold.", Tag(action), meta.LicenseNeeded));
                foreach (ParameterMapAttribute map in action.GetType().GetCustomAttributes<ParameterMapAttribute>())
                    if (p.Has(map.From) && !p.Has(map.To))
                    {
                        p.Set(map.To, p.GetString(map.From));
                        p.Set(map.From, (string)null);
                    }
            }
            var activity = (ActivityInfo)Activator.CreateInstance(type);
            var context = new Context(activity, action == null ? string.Empty : action.CryptPassphrase);
            GenericBinder binder = activity.CreateBinder();
            if (binder != null) binder.Load(p, context);
            var args = new DescribeStepArgs(p, binder);
            activity.DescribeStep(args);

            string tag = activity.Attribute.BelongsTo == null ? p.TagName : Tag(action).ToUpperInvariant();
            var saved = new AmlParam(string.Format("<{0} ACTIVITY=\"{1}\" />", tag, activity.Id));
            if (binder != null) binder.Save(saved, context);
            return new[] { args.Builder.ToString(), saved.ToString() };
        }

        /// <summary>
        /// Describes each step of a task file, one tag a line; a step that fails gets one line
        /// saying why, and the rest go on.
        /// </summary>
        public void DescribeFile(string path, TextWriter output)
        {
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.StartsWith("<")))
            {
                output.WriteLine(line);
                try
                {
                    string[] result = Describe(line);
                    output.WriteLine("  " + result[0]);
                    output.WriteLine("  saved: " + result[1]);
                }
                catch (Exception e)
                {
                    while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                    output.WriteLine("  cannot describe: " + e.Message);
                }
            }
        }
    }
}
