// Stand-in: a small working replacement for the Silverlight/Toolkit AutoCompleteBox, which no
// package served here holds. Written from FastLoadingACB's calls alone: a text box, a drop-down
// list under it, and the members that FastLoadingACB uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]

namespace System.Windows.Controls
{
    /// <summary>
    /// Decides whether an entry's text fits the typed search text.
    /// </summary>
    public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);

    /// <summary>
    /// Text box with a drop-down list of the entries of ItemsSource that pass the filter.
    /// </summary>
    public class AutoCompleteBox : UserControl
    {
        private readonly TextBox textBox = new TextBox();
        private readonly ListBox listBox = new ListBox();
        private readonly Popup popup = new Popup();

        /// <summary>
        /// True while a chosen entry's text is written into the text box, so no filter pass runs.
        /// </summary>
        private bool choosing = false;

        public AutoCompleteBox()
        {
            this.popup.Child = this.listBox;
            this.popup.PlacementTarget = this.textBox;
            this.popup.Placement = PlacementMode.Bottom;
            var panel = new Grid();
            panel.Children.Add(this.textBox);
            panel.Children.Add(this.popup);
            this.Content = panel;
            this.textBox.TextChanged += this.textBox_TextChanged;
            this.listBox.SelectionChanged += this.listBox_SelectionChanged;
        }

        #region Properties

        /// <summary>
        /// The entries offered in the drop-down.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// Filter for the entries' texts. While null, entries that start with the text, ignoring case, pass.
        /// </summary>
        public AutoCompleteFilterPredicate<string> TextFilter { get; set; }

        #endregion

        /// <summary>
        /// Raised when the typed text changes, before the entries are filtered for it.
        /// </summary>
        public event RoutedEventHandler TextChanged;

        /// <summary>
        /// Raised when an entry of the drop-down is chosen.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.choosing)
            {
                return;
            }
            if (null != this.TextChanged)
            {
                this.TextChanged(this, new RoutedEventArgs());
            }
            var text = this.textBox.Text;
            var accepted = new List<object>();
            if (text.Length > 0 && null != this.ItemsSource)
            {
                var filter = this.TextFilter ?? ((search, item) => item.StartsWith(search, StringComparison.CurrentCultureIgnoreCase));
                foreach (var item in this.ItemsSource)
                {
                    if (filter(text, null != item ? item.ToString() : string.Empty))
                    {
                        accepted.Add(item);
                    }
                }
            }
            this.listBox.ItemsSource = accepted;
            this.popup.IsOpen = accepted.Count > 0;
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new filter pass clears the selection; only a chosen entry counts.
            if (null == this.listBox.SelectedItem)
            {
                return;
            }
            this.popup.IsOpen = false;
            this.choosing = true;
            this.textBox.Text = this.listBox.SelectedItem.ToString();
            this.choosing = false;
            if (null != this.SelectionChanged)
            {
                this.SelectionChanged(this, e);
            }
        }
    }
}
