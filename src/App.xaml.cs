/*
 * Declares the WPF application class, whose constructor does nothing beyond the base class.
 */
using System.Windows;

namespace Torronix {
    public partial class App : System.Windows.Application {
        public App() {
        }
    }
}
