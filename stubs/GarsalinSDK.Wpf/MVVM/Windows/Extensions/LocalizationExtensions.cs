// Stand-in for the vendor SDK's localized view-model property extensions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using GarsalinSDK.Globalization;

namespace GarsalinSDK.MVVM.Windows.Extensions
{
    /// <summary>
    /// Sets view-model properties from localized resources and keeps them localized: the registered texts are
    /// computed again when the culture changes, until they are unset.
    /// </summary>
    public static class LocalizationExtensions
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, Action>> s_registrations = new ConditionalWeakTable<object, Dictionary<string, Action>>();

        /// <summary>Sets the property to the text of the key (formatted with the arguments) and keeps it localized.</summary>
        public static void SetLocalized<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> property, TextKey key, CultureInfo culture = null, params object[] args) where TModel : class
        {
            SetLocalized(model, property, key.LocalizationSource, key.Key, culture, args);
        }

        /// <summary>Sets the property to the text of the key of the source (formatted with the arguments) and keeps it localized.</summary>
        public static void SetLocalized<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> property, LocalizationSource source, string key, CultureInfo culture = null, params object[] args) where TModel : class
        {
            register(model, property, () =>
            {
                var text = LocalizationManager.GetResource<string>(source, key, culture);
                return (TProperty)(object)(args == null || args.Length == 0 ? text : string.Format(culture ?? CultureInfo.CurrentCulture, text, args));
            });
        }

        /// <summary>Sets the property to the computed value and computes it again when the culture changes.</summary>
        public static void SetLocalized<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> property, Func<TProperty> value) where TModel : class
        {
            register(model, property, value);
        }

        /// <summary>True when the property is kept localized.</summary>
        public static bool IsLocalized<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> property) where TModel : class
        {
            return s_registrations.TryGetValue(model, out var map) && map.ContainsKey(property.GetMemberInfo().Name);
        }

        /// <summary>Stops keeping the property localized; its value stays.</summary>
        public static void UnsetLocalized<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> property) where TModel : class
        {
            if (s_registrations.TryGetValue(model, out var map))
                map.Remove(property.GetMemberInfo().Name);
        }

        /// <summary>The culture the view model's texts are shown in.</summary>
        public static CultureInfo GetCurrentCulture(this INotifyPropertyChanged model)
        {
            return CultureInfo.CurrentUICulture;
        }

        /// <summary>Computes every localized property again (after a culture change).</summary>
        public static void RefreshLocalized()
        {
            foreach (var apply in s_registrations.SelectMany(x => x.Value.Values).ToList())
                apply();
        }

        private static void register<TModel, TProperty>(TModel model, Expression<Func<TModel, TProperty>> property, Func<TProperty> value) where TModel : class
        {
            var info = (PropertyInfo)property.GetMemberInfo();
            void apply() => info.SetValue(model, value());
            s_registrations.GetOrCreateValue(model)[info.Name] = apply;
            apply();
        }
    }
}
