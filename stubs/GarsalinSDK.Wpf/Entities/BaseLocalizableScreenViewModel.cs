// Stand-in for the vendor SDK's base of the view models that show one model object.
using Caliburn.Micro;

namespace GarsalinSDK.Entities
{
    /// <summary>A screen that shows a model object of type <typeparamref name="T" />.</summary>
    public class BaseLocalizableScreenViewModel<T> : Screen
    {
        private T m_model;

        /// <summary>The shown model object.</summary>
        public T Model
        {
            get => m_model;
            set
            {
                m_model = value;
                NotifyOfPropertyChange(nameof(Model));
            }
        }
    }
}
