/*
 * Builds the options pane once, in its constructor, as a list of option groups that each hold one
 * or more option items, and activates the first group at the end. Some groups are added only under
 * conditions: a debug build, certain version types, or an access-control flag read from the access
 * manager's data. Each group gets a display name and a priority value, and several also set
 * IsDisabledOnLock. Every time the pane is activated, the option items re-read their stored
 * values, so the controls show the current settings rather than what they held when the pane was
 * built.
 */
namespace Armonia.Options;

using System;
using System.ComponentModel.Composition;
using System.Linq;
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.UI.Options;
using Armonia.UI.ViewModels.Options;
using Caliburn.Micro;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.Audio.Common.Localization;
using GarsalinSDK.Security;
using GarsalinSDK.Versioning;

[Export(typeof(IOptionsPane))]
public class OptionsPaneViewModel : OptionsPane
{
    private OptionItemGroup m_networkGroup;

    /// <summary>
    /// Runs the base activation first, then walks every group. OfType skips any item that is not an
    /// OptionItem, so only those items call ReadOption.
    /// </summary>
    protected override void OnActivate()
    {
        base.OnActivate();

        foreach (IOptionItemGroup group in this.Groups)
        {
            foreach (OptionItem item in group.Items.OfType<OptionItem>())
            {
                item.ReadOption();
            }
        }
    }

    public OptionsPaneViewModel()
        : base(new Guid("C71BFA7B-6E5B-44D5-BADC-E3D656FFD5AB"))
    {
        this.SetLocalized(x => x.DisplayName, AudioCommonTextKeys.Options);

        #region General group

        var defaultOptionGroup = new OptionItemGroup(UIGuids.Options.Groups.General);
        defaultOptionGroup.SetLocalized(x => x.DisplayName, AudioCommonTextKeys.General);
        defaultOptionGroup.Priority = 1;
        this.Groups.Add(defaultOptionGroup);

        var generalTab = new GeneralOptionTab();
        generalTab.SetLocalized(x => x.DisplayName,
                                TextKeysArmoniaCommon.WindowOptionsUserManagement);
        defaultOptionGroup.Items.Add(generalTab);

        // Sets each item's priority to its position in the group's list; the general tab is the
        // only item added, so it gets priority 0.
        foreach (var item in defaultOptionGroup.Items)
        {
            item.Priority = defaultOptionGroup.Items.IndexOf(item);
        }
        #endregion General group

        #region Network group

        this.m_networkGroup = new OptionItemGroup(UIGuids.Options.Groups.Communication);
        this.m_networkGroup.SetLocalized(x => x.DisplayName,
                                         TextKeysArmoniaCommon.WindowOptionsCommunicationTabTitle);
        this.m_networkGroup.Priority = 2;
        // The network, server management and access manager groups set this flag to true, the
        // general, FFmpeg and SpeakerMate groups leave it unset, and the debug group sets it to
        // false explicitly.
        this.m_networkGroup.IsDisabledOnLock = true;
        this.Groups.Add(this.m_networkGroup);

        var networkSection = new CommunicationItem();
        this.m_networkGroup.Items.Add(networkSection);
        #endregion Network group

        #region GarsalinArmoniaPlusServer group
        // Built only when VersionHandler reports a debug build, like the debug group further down.
        if (VersionHandler.IsDebug)
        {
            var armoniaPlusServerGroup =
                        new OptionItemGroup(UIGuids.Options.Groups.GarsalinArmoniaPlusServerManagement);
            armoniaPlusServerGroup.SetLocalized(x => x.DisplayName,
                                                TextKeysArmoniaCommon
                                                    .TableWindowOptionsGarsalinArmoniaPlusServer);
            // int.MaxValue - 1 here and the FFmpeg group's int.MaxValue - 2 are the two largest
            // priority values in this pane.
            armoniaPlusServerGroup.Priority = int.MaxValue - 1;
            armoniaPlusServerGroup.IsDisabledOnLock = true;
            armoniaPlusServerGroup.Items.Add(new global::Armonia.UI.ViewModels.Options.GarsalinArmoniaPlusServerManagement());
            this.Groups.Add(armoniaPlusServerGroup);
        } 
        #endregion GarsalinArmoniaPlusServer group

        #region FFmpegDisclaimer group

        var ffmpegDisclaimerGroup = new OptionItemGroup(UIGuids.Options.Groups.FFMpegDisclaimer);
        ffmpegDisclaimerGroup.SetLocalized(x => x.DisplayName,
                                           TextKeysArmoniaCommon.TableWindowOptionsAudioConverter);
        ffmpegDisclaimerGroup.Priority = int.MaxValue - 2;
        ffmpegDisclaimerGroup.Items.Add(new FFmpegDisclaimerOptionItem());
        this.Groups.Add(ffmpegDisclaimerGroup);

        #endregion FFmpegDisclaimer group

        #region Speaker Mate group

        // Only the ArmoniaPlus and CeramicSpeakers version types get the SpeakerMate group.
        if (VersionHandler.IsAny(VersionType.ArmoniaPlus, VersionType.CeramicSpeakers))
        {
            var speakermateGroup = new OptionItemGroup(UIGuids.Options.Groups.SpeakerMate);
            speakermateGroup.SetLocalized(x => x.DisplayName,
                                          AudioCommonTextKeys.SpeakerMate);
            speakermateGroup.Priority = 3;
            speakermateGroup.Items.Add(new SpeakerMateOptionItem());
            this.Groups.Add(speakermateGroup);
        }

        #endregion Speaker Mate group

        #region Access Manager group

        // The null check short-circuits, so the indexing runs only when data is loaded. It then
        // expects a 'sys' table with at least one row whose accessControlCheckEnabled value
        // converts to true.
        if (AccessManager.Instance.Data != null &&
            Convert.ToBoolean(AccessManager.Instance.Data.Tables["sys"]
                                           .Rows[0]["accessControlCheckEnabled"]))
        {
            var accessManagerGroup = new OptionItemGroup(UIGuids.Options.Groups.AccessManager);
            accessManagerGroup.SetLocalized(x => x.DisplayName,
                                            TextKeysArmoniaCommon
                                                .WindowOptionsAccessManagerTabTitle);
            accessManagerGroup.Priority = 10;
            accessManagerGroup.IsDisabledOnLock = true;
            this.Groups.Add(accessManagerGroup);

            var accessManagerSection = new AccessManagerItem();
            accessManagerSection.SetLocalized(x => x.DisplayName,
                                              TextKeysArmoniaCommon.WindowOptionsUserManagement);
            accessManagerGroup.Items.Add(accessManagerSection);
        }

        #endregion Access Manager group

        #region Debug group
        if (VersionHandler.IsDebug)
        {
            // Its display names are literal text rather than localized keys, and its priority of 2
            // is the same value the network group uses.
            var debugGroup = new OptionItemGroup(new Guid("{163225F6-D425-4B46-80EB-C3EC65313B07}"))
            {
                DisplayName = "Debug",
                Priority = 2,
                IsDisabledOnLock = false
            };

            this.Groups.Add(debugGroup);
            var debugItem = new AdvancedDebugOptionsItem { DisplayName = "Debug" };
            debugGroup.Items.Add(debugItem);
        }

        #endregion Debug group
        // FirstOrDefault picks by collection order, not by priority; of the groups added in this
        // constructor, General comes first.
        this.ActivateItem(this.Groups.FirstOrDefault());
    }
}
