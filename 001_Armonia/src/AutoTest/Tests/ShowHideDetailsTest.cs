/*
 * Opens and closes the details view of each selected entity in the shell, runs the auto tests of
 * embedded controls, and compares process memory before and after. ExecuteTest records the memory
 * figures and any internal failure, and ValidateTest combines them into the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Armonia.Events;
using Armonia.Model;
using Armonia.UI.Shell;
using GarsalinSDK.Audio.AutoTests;
using GarsalinSDK.Audio.Controls;
using GarsalinSDK.Audio.Entities.AutoTests;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using GarsalinSDK.Extensions;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.Utilities;
using GarsalinSDK.Windows;
using Caliburn.Micro;

namespace Armonia.AutoTest.Tests
{
    public class ShowHideDetailsTest:BaseEntityTest
    {
        private double m_endMemory;
        private double m_initialMemory;
        private bool m_internalTestsFailed;

        /// <summary>
        /// Not set by a constructor, so it is 0 unless configured, and then any memory growth fails
        /// the test.
        /// </summary>
        public int MaxMemoryDifference { get; set; }

        public override void ExecuteTest(Host host)
        {
            m_internalTestsFailed = false;
            // PGC.Collect is called twice before each memory reading so both readings are taken
            // the same way.
            PGC.Collect();
            PGC.Collect();
            var process = System.Diagnostics.Process.GetCurrentProcess();
            m_initialMemory = process.GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog(String.Format("Initial memory used: {0}Mb", m_initialMemory), LogMessageType.INFO);
            foreach (var entity in m_entities)
            {
                IoC.Get<IShell>().ShowDetails(entity);
              
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(6));
                // Per entity the loop waits 6 seconds, plus 2 per control and 4 more; for 3
                // entities with one control each that is 3 × 12 = 36 seconds.
                List<Tuple<IMainAutoTesets, FrameworkElement>> children = new List<Tuple<IMainAutoTesets, FrameworkElement>>();
                // The visual tree may only be walked on the UI thread; children stays empty if
                // there is no application or shell window.
                Execute.OnUIThread((() =>
                {
                    var application = Application.Current;
                    if (application == null) return;
                    var shell = application.Windows.OfType<Armonia.UI.Views.Shell.Shell>().FirstOrDefault();
                    if (shell == null)
                        return;
                    // Matches elements whose DataContext is an entity screen view model for this
                    // entity's Id.
                    children = shell.FindChildren<FrameworkElement>(x =>
                                                                     {
                                                                         var data = x.DataContext as BaseLocalizableScreenViewModel<IEntity>;
                                                                         return data != null &&
                                                                                data.Model.Id == entity.Id;
                                                                     })
                                     .SelectWhere(new IEnumerableExtensions.WhereSelector<FrameworkElement, Tuple<IMainAutoTesets, FrameworkElement>>((FrameworkElement x, out Tuple<IMainAutoTesets, FrameworkElement> y) =>
                                                                                                                                       {
                                                                                                                                           // Only matches that implement IMainAutoTesets are
                                                                                                                                           // kept, each paired with its nearest
                                                                                                                                           // RemoteableEntityDetailsControl parent.
                                                                                                                                           var control = x as IMainAutoTesets;
                                                                                                                                           if (control != null)
                                                                                                                                           {
                                                                                                                                               y = new Tuple<IMainAutoTesets, FrameworkElement>(control, x.FindParent<RemoteableEntityDetailsControl>());
                                                                                                                                               return true;
                                                                                                                                           }

                                                                                                                                           y = null;
                                                                                                                                           return false;
                                                                                                                                       })).ToList();
                }));
                // children is read only after OnUIThread has returned; when no shell window was
                // found it is empty and no control test runs.
                foreach (var detailsView in children)
                {
                    // A failed control test is logged and recorded, but the remaining controls and
                    // entities still run.
                    if (!detailsView.Item1.ExecuteAutoTest(Type, detailsView.Item2))
                    {
                        m_internalTestsFailed = true;
                        AutoTestLogger.GetInstance().AddLog("Internal entity tests failed", LogMessageType.WARNING);
                    }
               
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                }
                
                // Clearing the list drops the references to the view elements before the view is
                // hidden and memory is measured.
                children.Clear();
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                IoC.Get<IShell>().HideDetails(entity);
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
            }


            // The two end collections are 4 milliseconds apart before the final reading.
            PGC.Collect();
            System.Threading.Thread.Sleep(4);
            PGC.Collect();

           
            m_endMemory = process.GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog(String.Format("End memory used: {0}Mb", m_endMemory), LogMessageType.INFO);
        }

        public override bool ValidateTest(Host host)
        {
            // In the logged Mb units, for example a start of 120.5 and an end of 123 give 2.5,
            // which fails when MaxMemoryDifference is 2.
            var memoryDiff = (m_endMemory - m_initialMemory);
            AutoTestLogger.GetInstance().AddLog(string.Format("{0}Mb of memory not collected",memoryDiff),memoryDiff<=MaxMemoryDifference ? LogMessageType.INFO : LogMessageType.WARNING);
            // Both conditions must hold: every control test passed and memory growth stayed within
            // the limit.
            return (!m_internalTestsFailed && (memoryDiff <= MaxMemoryDifference));
        }
    }
}
