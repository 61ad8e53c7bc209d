// Stand-in for Caliburn.Micro's WPF platform ViewModelBinder: joins a view to its view model.
using System;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>Binds a view to its view model.</summary>
    public static class ViewModelBinder
    {
        /// <summary>
        /// Sets the view's DataContext to the view model and attaches the view to an <see cref="IViewAware" /> view
        /// model. Further actions may be chained on with +=.
        /// </summary>
        public static Action<object, DependencyObject, object> Bind = (viewModel, view, context) =>
        {
            if (view is FrameworkElement element)
                element.DataContext = viewModel;
            else if (view is FrameworkContentElement contentElement)
                contentElement.DataContext = viewModel;

            if (viewModel is IViewAware viewAware)
                viewAware.AttachView(view, context);
        };
    }
}
