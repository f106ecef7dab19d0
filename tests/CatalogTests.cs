/*
 * Uses reflection to check that each concrete ActionInfo type in the assembly holding
 * ClipboardAction is fully catalogued. There must be exactly eleven such types. Each must resolve
 * its title and description texts and list its default activity among its activities. Each of
 * those activities needs a nonempty id and resolvable label, title, category and keywords texts.
 */
using System;
using System.Linq;
using System.Reflection;
using BelveNex.Plugins;
using BelveNex.Plugins.SystemPlugin.Actions;
using Xunit;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// Abstract bases are filtered out because Activator.CreateInstance below builds each type
        /// through its public parameterless constructor.
        /// </summary>
        static readonly Type[] Actions = typeof(ClipboardAction).Assembly.GetTypes()
            .Where(t => typeof(ActionInfo).IsAssignableFrom(t) && !t.IsAbstract).ToArray();

        [Fact]
        public void EveryActionListsItsActivitiesWithTheirTexts()
        {
            Assert.Equal(11, Actions.Length);
            foreach (Type type in Actions)
            {
                var action = (ActionInfo)Activator.CreateInstance(type);
                var meta = type.GetCustomAttribute<ActionMetadataAttribute>();
                Assert.NotNull(ResourceText.Get(meta.ResourceClass, meta.TitleResource));
                Assert.NotNull(ResourceText.Get(meta.ResourceClass, meta.DescriptionResource));
                Assert.Contains(type.GetCustomAttribute<ActionAttribute>().DefaultActivity, action.Activities);
                foreach (Type activity in action.Activities)
                {
                    var info = activity.GetCustomAttribute<ActivityMetadataAttribute>();
                    Assert.False(string.IsNullOrEmpty(activity.GetCustomAttribute<ActivityAttribute>().Id), activity.FullName);
                    foreach (string name in new[] { info.LabelResource, info.TitleResource, info.CategoryResource, info.KeywordsResource })
                        Assert.True(ResourceText.Get(info.ResourceClass, name) != null, activity.FullName + " " + name);
                }
            }
        }
    }
}
