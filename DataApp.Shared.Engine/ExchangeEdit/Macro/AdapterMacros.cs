/*
 * Builds an IAdapter over a container. The adapter picks a reader or writer by the configuration's
 * runtime type only when CreateSource or CreateTarget is called, so an unsupported format fails at
 * that call and not when the adapter is created. Delimited text can be both read and written,
 * while HTML and Markdown can only be written. TableStyle turns the HTML settings into an inline
 * CSS string for the markup writer.
 */
using System;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Source;
using DataApp.Shared.Engine.ExchangeEdit.Target;

namespace DataApp.Shared.Engine.ExchangeEdit.Macro
{
    /// <summary>
    /// Builds the adapter that reads or writes a container in the format a configuration names.
    /// </summary>
    public static class AdapterMacros
    {
        public static IAdapter CreateAdaptor(IConfiguration configuration, ExchangeOptionsCSV options, IContainer container)
        {
            // The adapter holds this configuration object itself, so later changes to it affect
            // sources and targets created afterwards.
            return new Adapter(configuration, container);
        }

        public static IAdapter CreateCSVFileAdaptor(string fileName, IConfiguration configuration, ExchangeOptionsCSV options)
        {
            // No file is touched here; FileContainer only stores the name until a stream is
            // opened.
            return CreateAdaptor(configuration, options, new FileContainer(fileName));
        }

        private class Adapter : IAdapter
        {
            private readonly IContainer _container;

            public Adapter(IConfiguration configuration, IContainer container)
            {
                Configuration = configuration;
                _container = container;
            }

            public IConfiguration Configuration { get; }

            public ISource CreateSource()
            {
                if (Configuration is ConfigurationCSV configurationCSV)
                {
                    return new SourceCSV(configurationCSV, _container);
                }
                // A null configuration gives the message with no type name.
                throw new NotSupportedException("Only delimited text can be read: " + Configuration?.GetType().Name);
            }

            public ITarget CreateTarget()
            {
                // The runtime type of the configuration selects the writer.
                switch (Configuration)
                {
                    case ConfigurationCSV configurationCSV:
                        return new TargetCSV(configurationCSV, _container);
                    case ConfigurationHTML configurationHTML:
                        // The leading flag is true for HTML and false for Markdown, and only HTML
                        // receives a table style.
                        return new TargetMarkup(true, configurationHTML.HasHeader, _container, TableStyle(configurationHTML));
                    case ConfigurationMarkdown configurationMarkdown:
                        return new TargetMarkup(false, configurationMarkdown.HasHeader, _container);
                }
                throw new NotSupportedException("No writer for " + Configuration?.GetType().Name);
            }
        }

        /// <summary>The CSS of an HTML table: its font and whether text wraps.</summary>
        private static string TableStyle(ConfigurationHTML configuration)
        {
            var style = new System.Text.StringBuilder();
            // Example: FontName "Arial", FontSize 10.5 and WrapText false give
            // "font-family:Arial;font-size:10.5pt;white-space:nowrap;".
            if (!string.IsNullOrEmpty(configuration.FontName))
            {
                style.Append("font-family:").Append(configuration.FontName).Append(';');
            }
            if (configuration.FontSize > 0)
            {
                // The invariant culture keeps the decimal point, giving "10.5" rather than "10,5".
                style.Append("font-size:").Append(configuration.FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("pt;");
            }
            // The white-space rule is always written, even when no font is set.
            style.Append(configuration.WrapText ? "white-space:normal;" : "white-space:nowrap;");
            return style.ToString();
        }
    }
}
