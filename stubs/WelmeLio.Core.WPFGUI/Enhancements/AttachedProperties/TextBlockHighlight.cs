// Replacement for the framework's text block highlighter (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>
    /// A text block shows each place where TextCheck occurs in its text (case ignored) in the
    /// highlight colours.
    /// </summary>
    public static class TextBlockHighlight
    {
        public static readonly DependencyProperty TextCheckProperty =
            DependencyProperty.RegisterAttached("TextCheck", typeof(string), typeof(TextBlockHighlight), new PropertyMetadata(null, OnHighlightChanged));

        public static readonly DependencyProperty BackgroundHighlightProperty =
            DependencyProperty.RegisterAttached("BackgroundHighlight", typeof(Brush), typeof(TextBlockHighlight), new PropertyMetadata(Brushes.Yellow, OnHighlightChanged));

        public static readonly DependencyProperty ForegroundHighlightProperty =
            DependencyProperty.RegisterAttached("ForegroundHighlight", typeof(Brush), typeof(TextBlockHighlight), new PropertyMetadata(Brushes.Black, OnHighlightChanged));

        private static readonly DependencyPropertyDescriptor TextDescriptor = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));

        public static string GetTextCheck(DependencyObject element) => (string)element.GetValue(TextCheckProperty);

        public static void SetTextCheck(DependencyObject element, string value) => element.SetValue(TextCheckProperty, value);

        public static Brush GetBackgroundHighlight(DependencyObject element) => (Brush)element.GetValue(BackgroundHighlightProperty);

        public static void SetBackgroundHighlight(DependencyObject element, Brush value) => element.SetValue(BackgroundHighlightProperty, value);

        public static Brush GetForegroundHighlight(DependencyObject element) => (Brush)element.GetValue(ForegroundHighlightProperty);

        public static void SetForegroundHighlight(DependencyObject element, Brush value) => element.SetValue(ForegroundHighlightProperty, value);

        private static void OnHighlightChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is TextBlock textBlock)
            {
                TextDescriptor.RemoveValueChanged(textBlock, TextBlock_TextChanged);
                TextDescriptor.AddValueChanged(textBlock, TextBlock_TextChanged);
                Update(textBlock);
            }
        }

        private static void TextBlock_TextChanged(object sender, EventArgs e)
        {
            Update((TextBlock)sender);
        }

        /// <summary>Lays the text out again as runs, the matches in the highlight colours.</summary>
        private static void Update(TextBlock textBlock)
        {
            string text = textBlock.Text ?? string.Empty;
            string check = GetTextCheck(textBlock);

            // Setting the inlines changes Text again: the handler is off while they are set.
            TextDescriptor.RemoveValueChanged(textBlock, TextBlock_TextChanged);
            textBlock.Inlines.Clear();
            int start = 0;
            int found;
            while (!string.IsNullOrEmpty(check) && (found = text.IndexOf(check, start, StringComparison.CurrentCultureIgnoreCase)) >= 0)
            {
                if (found > start)
                {
                    textBlock.Inlines.Add(new Run(text.Substring(start, found - start)));
                }
                textBlock.Inlines.Add(new Run(text.Substring(found, check.Length))
                {
                    Background = GetBackgroundHighlight(textBlock),
                    Foreground = GetForegroundHighlight(textBlock)
                });
                start = found + check.Length;
            }
            if (start < text.Length)
            {
                textBlock.Inlines.Add(new Run(text.Substring(start)));
            }
            TextDescriptor.AddValueChanged(textBlock, TextBlock_TextChanged);
        }
    }
}
