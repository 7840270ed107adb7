using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Torronix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // AboutWindow loads the embedded text "Torronix.about" + VendorID + ".txt".
        public const int VendorID = 1;

        public MainWindow()
        {
            InitializeComponent();
        }

        // The correction window's timer calls both once a second while a session runs.
        public void BlinkPro()
        {
            blink(pro1);
        }

        public void BlinkPro2()
        {
            blink(pro2);
        }

        private void blink(Shape s)
        {
            s.Fill = s.Fill == Brushes.LimeGreen ? Brushes.DarkGray : Brushes.LimeGreen;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The session's timer casts Owner to MainWindow.
            Window1 w = new Window1();
            w.Owner = this;
            w.ShowDialog();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow w = new AboutWindow();
            w.Owner = this;
            w.ShowDialog();
        }
    }
}
