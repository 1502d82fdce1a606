// Stand-in for the Blend SDK (System.Windows.Interactivity, Microsoft.Expression.Interactions,
// Microsoft.Expression.Controls): maps the three XAML schema URIs that knob.xaml names to the
// namespaces of this library.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Core")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/controls", "Microsoft.Expression.Controls")]
