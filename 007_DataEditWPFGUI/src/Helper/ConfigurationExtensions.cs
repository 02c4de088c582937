using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.WPFGUI.Document;

namespace DataEdit.WPFGUI.Helper
    {
    /// <summary>Class that handles configuration extension.</summary>
    public static class ConfigurationExtensions
        {
        /// <summary>Applies the openParameters to obtain separator options.</summary>
        /// <param name="configuration">The configuration to overwrite.</param>
        /// <param name="openParameters">The existing format which will take precedence.</param>
        /// <returns>The same interface with new raw values.</returns>
        public static IConfiguration ApplyOpenParameters(this IConfiguration configuration, OpenParameters openParameters)
            {
            // With no parameters the configuration is returned untouched.
            if (openParameters == null)
                return configuration;

            // Only CSV configurations take overrides; any other configuration type is returned as
            // is.
            var csvConfiguration = configuration as ConfigurationCSV;
            if (csvConfiguration != null)
                {
                // Each option is applied only when it was given, so values not set on the command
                // line keep their configured values.
                if (openParameters.Tokens != null)
                    csvConfiguration.Delimeters = openParameters.Tokens;
                if (openParameters.HasHeader != null)
                    csvConfiguration.HasHeader = openParameters.HasHeader.Value;
                if (openParameters.Encoding != null)
                    csvConfiguration.Encoding = openParameters.Encoding.Value;
                }
            return configuration;
            }
        }
    }
