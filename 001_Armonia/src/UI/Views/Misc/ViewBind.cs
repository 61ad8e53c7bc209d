/*
 * Model swaps a content control's content for the located, bound view of the new value; Action
 * hooks one click handler per button, which calls the named method by reflection.
 */
namespace Armonia.UI.Views.Misc
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Caliburn.Micro;

    #endregion Using Directives

    /// <summary>
    /// Attached properties the program's views use to join view models: Model shows the view of
    /// a view model inside a content control, Action runs a parameterless method of the button's
    /// DataContext on click.
    /// </summary>
    public static class ViewBind
    {
        #region Model

        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(object), typeof(ViewBind), new PropertyMetadata(null, onModelChanged));

        public static object GetModel(DependencyObject element) => element.GetValue(ModelProperty);

        public static void SetModel(DependencyObject element, object value) => element.SetValue(ModelProperty, value);

        private static void onModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if Model is set on an element that isn't a ContentControl.
            var host = (ContentControl)d;
            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }

            // An IViewAware model reuses its existing view, otherwise one is created by naming
            // convention; if none is found, the host shows a text block naming the missing view.
            var view = ViewLocator.LocateForModel(e.NewValue, host, null);
            ViewModelBinder.Bind(e.NewValue, view, null);
            host.Content = view;
        }

        #endregion

        #region Action

        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.RegisterAttached("Action", typeof(string), typeof(ViewBind), new PropertyMetadata(null, onActionChanged));

        public static string GetAction(DependencyObject element) => (string)element.GetValue(ActionProperty);

        public static void SetAction(DependencyObject element, string value) => element.SetValue(ActionProperty, value);

        private static void onActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The handler is added only when the old value is null, so changing one name to
            // another reuses the same handler.
            if (e.OldValue == null)
                ((ButtonBase)d).Click += onClick;
        }

        private static void onClick(object sender, RoutedEventArgs e)
        {
            var button = (ButtonBase)sender;
            var target = button.DataContext;
            // The name is read at click time, so the latest Action value is used; GetMethod
            // matches a public method taking no parameters.
            target.GetType().GetMethod(GetAction(button), System.Type.EmptyTypes).Invoke(target, null);
        }

        #endregion
    }
}
