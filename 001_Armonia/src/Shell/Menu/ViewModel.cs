/*
 * Exports the shared menu view model under IMenu with a fixed identifier and no members of its
 * own.
 */
namespace Armonia.Shell.Menu;

using System;
using System.ComponentModel.Composition;
using Armonia.UI.Menu;

[Export(typeof(IMenu))]
public class ViewModel : UI.ViewModels.Menu.Menu
{
    public ViewModel()
        : base(new Guid("7EB716B1-29F1-4241-9BCD-7807306F4C01"))
    {
    }
}
