namespace Armonia.UI.ViewModels.Desynch
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Armonia.Model;
    using GarsalinSDK.Audio.Entities;
    using GarsalinSDK.MVVM.Windows.Interfaces;

    /// <summary>
    /// Window that shows an item found out of sync with its device, under the question asked
    /// about it. For a desynchronised entity it offers the proposed action and applies the one
    /// chosen.
    /// </summary>
    public class DesynchWindowViewModel : ArmoniaScreen, IAdvancedWindow
    {
        #region Fields

        private DesyncAction m_selectedAction;

        #endregion

        public DesynchWindowViewModel(object item, string title)
        {
            Item = item;
            DisplayName = title;
            if (item is DesynchEntityWrapper wrapper)
                m_selectedAction = wrapper.Action;
        }

        #region Properties

        /// <summary>The item out of sync.</summary>
        public object Item { get; }

        /// <summary>The actions that bring the entity back in step.</summary>
        public IEnumerable<DesyncAction> Actions => Enum.GetValues<DesyncAction>();

        /// <summary>The chosen action; the proposed one at first.</summary>
        public DesyncAction SelectedAction
        {
            get => m_selectedAction;
            set { m_selectedAction = value; NotifyOfPropertyChange(() => SelectedAction); }
        }

        #endregion

        /// <summary>
        /// Reads the entity's values from the device, or sends the local ones, then closes.
        /// </summary>
        public void Apply()
        {
            if (Item is DesynchEntityWrapper wrapper)
            {
                if (SelectedAction == DesyncAction.ReadFromRemote)
                    Host.forceReadEntity(wrapper.Entity);
                else
                    Host.forceSendEntity(wrapper.Entity);
            }
            Close();
        }

        public void Close()
        {
            TryClose(true);
        }

        [Export(typeof(CreateDesynchWindow))]
        private static IAdvancedWindow create(object item, string title)
        {
            return new DesynchWindowViewModel(item, title);
        }
    }
}
