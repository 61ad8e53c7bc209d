/*
 * Runs an entity-level auto test of this test's Type on every entity gathered by BaseEntityTest,
 * passing ValuesDictionary to each. Setup fails when any gathered entity does not implement
 * IMainAutoTesets. A failed execution sets m_internalFail, which ValidateTest reports.
 */
using GarsalinSDK.Audio.Entities.AutoTests;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using System.Collections.Generic;
using System.Linq;
namespace Armonia.AutoTest.Tests
{
    public class EditableStateTest : BaseEntityTest
    {
        private bool m_internalFail;

        public Dictionary<string, object> ValuesDictionary { get; set; }

        public EditableStateTest()
        {
            ValuesDictionary = new();
        }

        public override bool BeforeExecuteTest(Armonia.Model.Host host)
        {
            if (base.BeforeExecuteTest(host) == false) { return false; }
            foreach (var entity in m_entities)
            {
                if (entity is not IMainAutoTesets)
                {
                    AutoTestLogger.GetInstance().AddLog($"Entity {entity.LinkId} can't do tests", LogMessageType.Critical);
                    return false;
                }
            }
            return true;
        }

        public override void ExecuteTest(Armonia.Model.Host host)
        {
            // All stops at the first entity that returns false, so later entities are not tested
            // in that run. The cast to ICanDoAutoTests throws if an entity does not implement that
            // interface.
            if (m_entities.All(entity => ((ICanDoAutoTests)(IMainAutoTesets)entity).ExecuteAutoTest(Type, ValuesDictionary))) { return; }

            m_internalFail = true;
        }

        public override bool ValidateTest(Armonia.Model.Host host)
        {
            return m_internalFail == false;
        }
    }
}
