using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FastLoadingACBExample
{
    /// <summary>
    /// Window with one FastLoadingACB; the chosen entry is shown beneath it.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // "Model 1" to "Model 40": typing "1" matches 13 of them, the box shows at most 10.
            this.CollOfSomeModels = Enumerable.Range(1, 40).Select(i => "Model " + i).ToList();
            this.InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// The entries for the FastLoadingACB.
        /// </summary>
        public List<string> CollOfSomeModels { get; private set; }

        private void FastLoadingACB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                this.tbSelection.Text = e.AddedItems[0].ToString();
            }
        }
    }
}
