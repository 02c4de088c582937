// Plain stand-in for the Fluent ribbon controls (no served package): maps the ribbon's XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
[assembly: XmlnsPrefix("urn:fluent-ribbon", "Fluent")]
