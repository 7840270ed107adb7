/*
 * Fills the about window's document when it loads, reading an embedded text resource chosen by
 * MainWindow.VendorID and showing each non-empty line as its own bold dark blue paragraph.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Torronix
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends s to the end of Document as one bold paragraph colored br.
        /// </summary>
        private void flowtext(string s, Brush br)
        {
            Paragraph p1 = new Paragraph();
            Bold b = new Bold();
            p1.Foreground = br;
            b.Inlines.Add(new Run(s));
            p1.Inlines.Add(b);
            Document.Blocks.Add(p1);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Assembly a = Assembly.GetExecutingAssembly();

            // Clearing first removes any blocks defined in XAML, so only the resource lines show.
            Document.Blocks.Clear();

            // With a VendorID of 3, this opens Torronix.about3.txt.
            System.IO.StreamReader sr = new System.IO.StreamReader(a.GetManifestResourceStream("Torronix.about" + MainWindow.VendorID.ToString() + ".txt"));
            string t;

            t = sr.ReadLine();
            while (t != null)
            {
                if (t != "")
                {
                    flowtext(t, Brushes.DarkBlue);
                }
                t = sr.ReadLine();
            }
            sr.Close();
        }
    }
}
