// Stand-in for the vendor SDK's writer of speaker preset files (version 2): the preset values as XML.
using System;
using System.Collections.Generic;
using System.Xml;

namespace GarsalinSDK.SpeakerPreset
{
    public sealed class SpeakerV2Writer : IDisposable
    {
        internal const string ROOT = "SpeakerPreset";
        internal const string VALUE = "Value";
        internal const string KEY = "Key";

        private readonly XmlWriter m_writer;

        public SpeakerV2Writer(string path)
        {
            m_writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true });
        }

        public void Write(Dictionary<string, string> preset)
        {
            m_writer.WriteStartElement(ROOT);
            foreach (KeyValuePair<string, string> value in preset)
            {
                m_writer.WriteStartElement(VALUE);
                m_writer.WriteAttributeString(KEY, value.Key);
                m_writer.WriteString(value.Value);
                m_writer.WriteEndElement();
            }
            m_writer.WriteEndElement();
        }

        public void Dispose()
        {
            m_writer.Dispose();
        }
    }
}
