using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace FastLoadingACB
{
    /// <summary>
    /// FastLoadingACB, verwendet programmatisch eine angepasste Textfilter-Klasse
    /// 
    /// Aufruf im XAML-Code folgendermaßen: 
    /// <test:FastLoadingACB FastLoadingACBItemsSource="{Binding Path=CollOfSomeModels}" FastLoadingACBWidth="250" MaxItemsInDropDown="10" />
    /// 
    /// </summary>
    public partial class FastLoadingACB : UserControl
    {
        /// <summary>
        /// Eigenes Event auf den originalen Selection- und FocusChange-Event der AutoCompleteBox registrieren, damit wir durchfallen!
        /// </summary>
        public event SelectionChangedEventHandler FastLoadingACBSelectionChanged;

        public FastLoadingACB()
        {
            // The filter is assigned later, in the Loaded handler. Until then the inner box uses
            // its own filter.
            this.InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// DependencyProperty FastLoadingACBWidth
        /// Width des FastLoadingACB auslesen
        /// </summary>
        public static readonly DependencyProperty FastLoadingACBWidthProperty =
            DependencyProperty.Register("FastLoadingACBWidth", typeof(double), typeof(FastLoadingACB), new PropertyMetadata(new PropertyChangedCallback(FastLoadingACBWidthChangedCallback)));

        /// <summary>
        /// Property Wrapper um die Dependency Property
        /// Hier bekommt die Property ihren Input
        /// 
        /// Anzubindende Properties immer als public deklarieren => ist ein Muss, da sonst nur interner Zugriff!
        /// </summary>
        public double FastLoadingACBWidth
        {
            // Unset, this reads as 0.0 because the registration gives no default. The callback
            // then does not run, and the inner box keeps its own width.
            get { return (double)GetValue(FastLoadingACBWidthProperty); }
            set { SetValue(FastLoadingACBWidthProperty, value); }
        }

        /// <summary>
        /// DependencyProperty FastLoadingACBItemSource
        /// ItemSource des FastLoadingACB auslesen
        /// </summary>
        public static readonly DependencyProperty FastLoadingACBItemsSourceProperty =
            DependencyProperty.Register("FastLoadingACBItemsSource", typeof(IEnumerable), typeof(FastLoadingACB), new PropertyMetadata(new PropertyChangedCallback(FastLoadingACBItemsSourceChangedCallback)));

        /// <summary>
        /// Property Wrapper um die Dependency Property
        /// Hier bekommt die Property ihren Input
        /// 
        /// Anzubindende Properties immer als public deklarieren => ist ein Muss, da sonst nur interner Zugriff!
        /// </summary>
        public IEnumerable FastLoadingACBItemsSource
        {
            // Unset, this is null and the inner box keeps its own items.
            get { return (IEnumerable)this.GetValue(FastLoadingACBItemsSourceProperty); }
            set { SetValue(FastLoadingACBItemsSourceProperty, value); }
        }

        /// <summary>
        /// DependenyProperty MaxItemsInDrowDown
        /// Maximale Anzahl der Einträge über die Iteriert wird im Textfilter.
        /// Bei Performance-Probleme diesen Wert mit dem interval von 10 reduzieren
        /// (höherer Wert => längere Ladezeit beim Ausklappen der Auswahl-Box)
        /// </summary>
        public static readonly DependencyProperty MaxItemsInDropDownProperty =
            DependencyProperty.Register("MaxItemsInDropDown", typeof(int), typeof(FastLoadingACB), new PropertyMetadata(10));

        /// <summary>
        /// Property Wrapper um die Dependency Property
        /// Hier bekommt die Property ihren Input
        /// 
        /// Anzubindende Properties immer als public deklarieren => ist ein Muss, da sonst nur interner Zugriff!
        /// </summary>
        public int MaxItemsInDropDown
        {
            // The default is 10. Zero or a negative value makes the filter reject every entry.
            get { return (int)this.GetValue(MaxItemsInDropDownProperty); }
            set { SetValue(MaxItemsInDropDownProperty, value); }
        }

        #endregion

        /// <summary>
        /// Zuständig für die Width-Änderung
        /// FastLoadingACBs WIDTH-Property setzen
        /// </summary>
        private static void FastLoadingACBWidthChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Callbacks are static, so the instance has to be taken from obj.
            var fastLoadingACB = obj as FastLoadingACB;
            if (null != fastLoadingACB)
            {
                // The cast requires a double. Values set through the property meet this, because
                // the property is registered as double.
                // Only the inner box is resized. The UserControl's own Width is left unchanged.
                fastLoadingACB.acbFastLoading.Width = (double)e.NewValue;
            }
        }

        /// <summary>
        /// Zuständig für ItemSource Änderung
        /// FastLoadingACBs ItemSource-Property setzen
        /// </summary>
        private static void FastLoadingACBItemsSourceChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var fastLoadingACB = obj as FastLoadingACB;
            if (null != fastLoadingACB)
            {
                // The box may filter the new source without a text change, so the count left from
                // the previous pass must not block its matches.
                fastLoadingACB.counter = 0;
                // A null source is handed on as it is and clears the inner box's items.
                fastLoadingACB.acbFastLoading.ItemsSource = (IEnumerable)e.NewValue;
            }
        }

        //wichtig, um unser Event zu feuern
        private void acbFastLoading_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != FastLoadingACBSelectionChanged)
            {
                // The inner box is passed on as sender. Handlers therefore see the
                // AutoCompleteBox, not this control.
                FastLoadingACBSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Neue FilterMethode zuweisen auf unsere Textfilter-Methode
        /// </summary>
        private void acbFastLoading_Loaded(object sender, RoutedEventArgs e)
        {
            // Each call counts an accepted entry; TextChanged and a new items source reset the
            // counter. Entries after the cap is reached are rejected even when they match.
            this.acbFastLoading.TextFilter = (search, value) =>
            {
                //Ereignis 1: value-Länge ist größer 0?
                if (value.Length > 0)
                {
                    //Ereignis 2: Nur akzeptieren wenn Max. Anzahl nicht erreicht und (Search am Anfang oder enthalten im String)
                    if (counter < this.MaxItemsInDropDown &&
                        (value.ToUpper().StartsWith(search.ToUpper()) || value.ToUpper().Contains(search.ToUpper())))
                    {
                        //OK, akzeptieren, also hier gültigen Wert von der Liste zurückgeben
                        counter++;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                //Value ist leer, also raus
                else
                {
                    return false;
                }
            };
        }

        /// <summary>
        /// Counts the matches accepted since the last text change or new items source. It is
        /// compared against MaxItemsInDropDown in the filter.
        /// </summary>
        private int counter = 0;

        /// <summary>
        /// Beim Text ändern: Counter wieder auf 0 setzen!
        /// </summary>
        private void acbFastLoading_TextChanged(object sender, RoutedEventArgs e)
        {
            // This must run before the box filters for the new text. Otherwise the count left from
            // the previous search would block matches.
            counter = 0;
        }
    }
}
