/*
 * Reads the apiKey, from and fromName attributes as read-only strings through the
 * ConfigurationSection indexer, each cast from the stored value.
 */
using System.Configuration;

namespace Melvanex.Application.Services.Email
{
    /// <summary>
    /// The "email" section of Web.config.
    /// </summary>
    public class EmailConfigurationSettings : ConfigurationSection
    {
        [ConfigurationProperty("apiKey")]
        public string ApiKey => (string)this["apiKey"];

        /// <summary>
        /// Marked required, so System.Configuration reports an error when the section is loaded
        /// without a from attribute.
        /// </summary>
        [ConfigurationProperty("from", IsRequired = true)]
        public string From => (string)this["from"];

        [ConfigurationProperty("fromName")]
        public string FromName => (string)this["fromName"];
    }
}
