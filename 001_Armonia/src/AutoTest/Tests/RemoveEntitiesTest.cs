/*
 * Removes every entity selected by the base entity test from the host audio system and passes only
 * if each removal succeeded.
 */
using Armonia.Model;
using GarsalinSDK;
using GarsalinSDK.Audio.Projects;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.AutoUpdate;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Extensions;
using GarsalinSDK.MVVM;
using GarsalinSDK.Utilities;
using Armonia.UI.Exceptions;

namespace Armonia.AutoTest.Tests
{
    public class RemoveEntitiesTest : BaseEntityTest
    {        
        private bool m_removeResult;
        private string m_uniqueId;

        public override void ExecuteTest(Host host)
        {
            m_removeResult = true;
            // A failed removal does not stop the loop, so every entity is tried and m_uniqueId
            // keeps the id of the last one that failed.
            foreach(var entity in m_entities)
            {
                if(!host.AudioSystem.RemoveEntity(entity))
                {
                    m_removeResult = false;
                    m_uniqueId = entity.UniqueId;
                    AutoTestLogger.GetInstance().AddLog(string.Format("Fail to remove entity {0}", m_uniqueId), LogMessageType.WARNING);
                }
            }
        }

        public override bool ValidateTest(Host host)
        {
           return m_removeResult;
        }
    }
}
