// Stand-in for Caliburn.Micro's WPF platform ViewLocator: finds a view type by naming convention and creates it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    /// <summary>Locates the view of a view model by the naming convention.</summary>
    public static class ViewLocator
    {
        /// <summary>
        /// The view type names tried for a model type: "X.ViewModels.Y.ZViewModel" gives "X.Views.Y.ZView" and
        /// "...ZView"; a class named only "ViewModel" gives "&lt;namespace&gt;.View"; a name without the suffix under
        /// ".ViewModels." gives the same name under ".Views.". Base types are tried after the type itself.
        /// </summary>
        public static IEnumerable<string> GetViewTypeNames(Type modelType)
        {
            for (var type = modelType; type != null && type != typeof(object); type = type.BaseType)
            {
                var name = type.FullName;
                if (name == null)
                    continue;
                var tick = name.IndexOf('`');
                if (tick >= 0)
                    name = name.Substring(0, tick);
                var views = name.Replace(".ViewModels.", ".Views.");
                if (name.EndsWith("ViewModel", StringComparison.Ordinal))
                {
                    var trimmed = views.Substring(0, views.Length - "Model".Length);
                    yield return trimmed;
                    if (views != name)
                        yield return name.Substring(0, name.Length - "Model".Length);
                }
                else if (views != name)
                {
                    yield return views;
                    yield return views + "View";
                }
            }
        }

        /// <summary>Finds the view type of a model type in <see cref="AssemblySource.Instance" />, or null.</summary>
        public static Type LocateTypeForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            var assemblies = AssemblySource.Instance.Concat(new[] { modelType.Assembly }).Distinct().ToList();
            foreach (var name in GetViewTypeNames(modelType))
            {
                var candidate = context == null ? name : name + "." + context;
                foreach (var assembly in assemblies)
                {
                    var type = assembly.GetType(candidate, false);
                    if (type != null && typeof(UIElement).IsAssignableFrom(type))
                        return type;
                }
            }
            return null;
        }

        /// <summary>Creates the view of a model type; a text block names the missing view when none is found.</summary>
        public static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            var viewType = LocateTypeForModelType(modelType, displayLocation, context);
            if (viewType == null)
                return new TextBlock { Text = $"Cannot find view for {modelType}." };
            return (UIElement)Activator.CreateInstance(viewType);
        }

        /// <summary>Returns the view already attached to the model, or creates a new one.</summary>
        public static UIElement LocateForModel(object model, DependencyObject displayLocation, object context)
        {
            if (model is IViewAware viewAware && viewAware.GetView(context) is UIElement view)
            {
                if (!(view is Window window) || !window.IsLoaded || window.IsVisible)
                    return view;
            }
            return LocateForModelType(model.GetType(), displayLocation, context);
        }
    }
}
