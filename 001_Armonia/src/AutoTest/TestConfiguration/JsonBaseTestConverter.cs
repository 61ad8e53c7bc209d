/*
 * Deserializes polymorphic BaseTest entries by reading the Type property of each JSON object,
 * creating the matching concrete test class, and then filling that instance from the same JSON.
 */
using Armonia.AutoTest.Tests;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using GarsalinSDK.Audio.Entities.AutoTests;

namespace Armonia.AutoTest.TestConfiguration
{
    public class JsonBaseTestConverter: CustomCreationConverter<BaseTest>
    {
        /// <summary>
        /// The type-only overload cannot choose a subclass, so it throws; ReadJson calls the
        /// JObject overload instead.
        /// </summary>
        public override BaseTest Create(Type objectType)
        {
            throw new NotImplementedException();
        }

        public BaseTest Create(Type objectType, JObject jObject)
        {
            // Enum.Parse is case-sensitive and throws when the Type property is missing or names
            // no AutoTestType member.
            var type = (AutoTestType)Enum.Parse(typeof(AutoTestType), (string)jObject.Property("Type"));
            switch (type)
            {
                case AutoTestType.Discovery:
                    return new DiscoveryTest();
                case AutoTestType.AddEntities:
                    return new AddEntitiesTest();
                case AutoTestType.ShowHideDetails:
                    return new ShowHideDetailsTest();
                // EditableState and VisibilityState share one class, so both names yield an
                // EditableStateTest.
                case AutoTestType.EditableState:
                case AutoTestType.VisibilityState:
                    return new EditableStateTest();
                case AutoTestType.RemoveEntities:
                    return new RemoveEntitiesTest();
                case AutoTestType.ResetEntities:
                    return new ResetEntitiesTest();
                case AutoTestType.NetworkInterfaces:
                    return new NetworkInterfacesTest();
                // A name that parses but has no case here, for example one added to the enum
                // later, ends deserialization with this exception.
                default:
                    throw new ApplicationException(String.Format("The given test type {0} is not supported!",type));
            }
        }

        /// <summary>
        /// The object is loaded whole first because the Type property must be read before the
        /// target exists.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);

            var target = Create(objectType, jObject);

            // Populate reads through a fresh reader over the loaded JObject, since the original
            // reader has already been consumed.
            serializer.Populate(jObject.CreateReader(), target);

            return target;
        }
    }
}
