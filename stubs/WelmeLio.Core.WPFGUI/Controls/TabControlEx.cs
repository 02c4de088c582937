// Replacement for the framework's tab control (WelmeLio.Core.WPFGUI.Controls); called members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Controls
{
    /// <summary>
    /// The tab control of the editor's pages and activity panels: one tab per bound item (a view
    /// model), whose content is the item's view: the template the resources hold for the model's
    /// type, else the class named as the model less "Model" in the model's namespace and assembly
    /// (e.g. PageStartModel shown by PageStart), with the model as its DataContext. An item without
    /// either is shown as WPF shows any object.
    /// </summary>
    public class TabControlEx : TabControl
    {
        public TabControlEx()
        {
            ContentTemplateSelector = new ModelViewTemplateSelector();
        }

        private sealed class ModelViewTemplateSelector : DataTemplateSelector
        {
            private static readonly Dictionary<Type, DataTemplate> _templates = new Dictionary<Type, DataTemplate>();

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                if (item == null)
                {
                    return null;
                }

                Type modelType = item.GetType();

                // a template the resources give the model's type (or a base type) comes first
                if (container is FrameworkElement element)
                {
                    for (Type type = modelType; type != null && type != typeof(object); type = type.BaseType)
                    {
                        if (element.TryFindResource(new DataTemplateKey(type)) is DataTemplate resourceTemplate)
                        {
                            return resourceTemplate;
                        }
                    }
                }

                lock (_templates)
                {
                    if (!_templates.TryGetValue(modelType, out DataTemplate template))
                    {
                        Type viewType = FindView(modelType);
                        if (viewType != null)
                        {
                            template = new DataTemplate(modelType) { VisualTree = new FrameworkElementFactory(viewType) };
                            template.Seal();
                        }
                        _templates[modelType] = template;
                    }
                    return template;
                }
            }

            private static Type FindView(Type modelType)
            {
                for (Type type = modelType; type != null && type != typeof(object); type = type.BaseType)
                {
                    string name = type.IsGenericType ? type.Name.Substring(0, type.Name.IndexOf('`')) : type.Name;
                    if (!name.EndsWith("Model", StringComparison.Ordinal) || name.Length == "Model".Length)
                    {
                        continue;
                    }
                    Type viewType = type.Assembly.GetType(type.Namespace + "." + name.Substring(0, name.Length - "Model".Length));
                    if (viewType != null && typeof(FrameworkElement).IsAssignableFrom(viewType) && viewType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        return viewType;
                    }
                }
                return null;
            }
        }
    }
}
