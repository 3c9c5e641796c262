// Stand-in for the host application's framework (not the real framework): configuration files.
// ExchangeConfiguration writes to and reads from the JSON container under the key; a loaded value is
// taken as the file holds it, uncoerced.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>Something that saves itself to and loads itself from a configuration file.</summary>
    public interface IConfigurationExchange
    {
        void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);
    }

    /// <summary>Marks a part of an instrument's configuration.</summary>
    public interface IConfiguration
    {
    }

    public interface IConfigurationLexicon
    {
        string InstrumentCategory { get; }
        string Channels { get; }
        string GetFunction(JContainer container);
        void ExchangeConfiguration(JContainer container, string key, IAttribute attribute, bool export);
        void ExchangeConfiguration(JContainer container, string key, IConfigurationExchange configuration, bool export);
        void ExchangeConfiguration<TChannel>(JContainer container, string key, IList<TChannel> channels, bool export, IChannelQueueManager channelQueueManager)
            where TChannel : IConfigurationExchange;
    }

    /// <summary>The keys of a configuration file and the exchange of values under them.</summary>
    public abstract class BaseConfigurationLexicon : IConfigurationLexicon
    {
        public const string FunctionKey = "Function";

        /// <summary>Enumerations are written by name.</summary>
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } });

        public abstract string InstrumentCategory { get; }
        public string Channels => "Channels";
        public string Timing => "Timing";

        public virtual string GetFunction(JContainer container) => container[FunctionKey]?.ToString();

        public void ExchangeConfiguration(JContainer container, string key, IAttribute attribute, bool export)
        {
            if (export)
            {
                container[key] = attribute.Value == null ? JValue.CreateNull() : JToken.FromObject(attribute.Value, Serializer);
                return;
            }

            var token = container[key];
            if (token == null)
                return;
            var valueType = attribute.GetType().GetInterfaces()
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IAttribute<>)).GetGenericArguments()[0];
            ((ILoadableAttribute)attribute).Load(token.ToObject(valueType));
        }

        public void ExchangeConfiguration(JContainer container, string key, IConfigurationExchange configuration, bool export)
        {
            if (export)
            {
                var section = new JObject();
                configuration.ExchangeConfiguration(this, section, true);
                container[key] = section;
            }
            else if (container[key] is JContainer section)
            {
                configuration.ExchangeConfiguration(this, section, false);
            }
        }

        public void ExchangeConfiguration<TChannel>(JContainer container, string key, IList<TChannel> channels, bool export, IChannelQueueManager channelQueueManager)
            where TChannel : IConfigurationExchange
        {
            if (export)
            {
                var sections = new JArray();
                foreach (var channel in channels)
                {
                    var section = new JObject();
                    channel.ExchangeConfiguration(this, section, true);
                    sections.Add(section);
                }

                container[key] = sections;
            }
            else if (container[key] is JArray sections)
            {
                for (int i = 0; i < Math.Min(sections.Count, channels.Count); ++i)
                    channels[i].ExchangeConfiguration(this, (JContainer)sections[i], false);
            }
        }
    }
}
