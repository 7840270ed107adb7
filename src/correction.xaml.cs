/*
 * Builds a timed queue of correction programs and runs it. Typing in textBox filters the catalogue
 * embedded as a resource into corlist, and each hit shows its line number. Clicking a hit appends
 * it to proglist and adds corrduration seconds to progduration, while clicking proglist removes
 * its last entry. The main button starts, pauses and resumes a one-second DispatcherTimer. Each
 * tick calls the owner MainWindow's blink methods and advances playedduration until it reaches
 * progduration. The queue can be saved to plain text files, one entry per line, and appended from
 * them.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Torronix
{
    /// <summary>
    /// Логика взаимодействия для correction.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        Assembly _assembly;
        StreamReader _textStreamReader;
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Seconds added to progduration for each queued entry and taken off for each entry
        /// removed.
        /// </summary>
        private int corrduration = 120; // default time for one program = 2 mins
        /// <summary>
        /// Total seconds of the queue, kept at zero or above; UpdateButton disables the start
        /// button while it is 0.
        /// </summary>
        private int progduration;
        /// <summary>
        /// Seconds elapsed in the current run, reset when a run starts and when it ends.
        /// </summary>
        private int playedduration;
        /// <summary>
        /// playing stays set from the start of a run until its last tick; paused only matters while
        /// playing and tells button_Click_1 whether a click resumes or pauses.
        /// </summary>
        private bool playing = false;
        private bool paused = false;
        private string[] Progs = new string[4000];

        private bool buttonmode = true; // true - start, false - pause/stop
        public static byte bonus1=0;

        public Window1()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {}

        private void Window_Initialized(object sender, EventArgs e)
        {
            button.Content = "Добавьте программы...";
            button.IsEnabled = false;

            // Focusing the box runs textBox_GotFocus, which empties it.
            textBox.Focus();

            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Each tick counts as one second of playedduration; the timer is only created here and
            // is started by button_Click_1.
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {

            
            // The window must be owned by a MainWindow, or the cast and the calls below fail.
            MainWindow mw = (MainWindow)this.Owner;

            mw.BlinkPro();
            mw.BlinkPro2();

            playedduration++;

            // Example: progduration 240 and playedduration 1 give delta 239, shown as 3 м. 59 с.
            int delta = progduration - playedduration;
            int deltam = delta / 60;
            int deltas = delta % 60;
            button.Content = "Осталось " + deltam.ToString() + " м. " + deltas.ToString() + " с.";

            pBar.Maximum = progduration; pBar.Value = playedduration;
            // Reaching the total ends the run: the timer stops, the counters reset so the next
            // click starts from zero, and UpdateButton restores the start label.
            if (pBar.Value >= progduration)
            {
                dispatcherTimer.Stop();
                playedduration = 0; playing = false; paused = false;
                MessageBox.Show("Программа коррекции завершена.");
                UpdateButton();
            }
        }

        private void pBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = "";
        }

        /// <summary>
        /// Rebuilds corlist on every text change by rereading the whole embedded catalogue;
        /// matching is a case-insensitive substring search.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes that arrive while corlist is not set are ignored.
            if (corlist == null) return;

            bool found = false;
            
            corlist.Items.Clear();
            TextBox tb = (TextBox)sender;

                _assembly = Assembly.GetExecutingAssembly();
                _textStreamReader = new StreamReader(_assembly.GetManifestResourceStream("Torronix.programms.txt"));

                string line = _textStreamReader.ReadLine();
                int i = 0;
                while (line != "")
                {
                    i++;

                    // A matching line is numbered by the slot where it is stored. Progs is filled
                    // from index 1, so the catalogue must have fewer than 4000 lines.
                    Progs[i] = line;

                    if (line.ToUpper().Contains(tb.Text.ToUpper()))
                    {
                        found = true;
                        // Hits are shown as the number, a space and the name, and this exact text
                        // is what gets queued and saved.
                        corlist.Items.Add(i.ToString() + " " + line);
                    }

                    line = _textStreamReader.ReadLine();
                }

                if (!found) corlist.Items.Add("Не найдено...");

                _textStreamReader.Close();
        }

        private void UpdateButton()
        {
            // Example: three queued entries give 360 s, labelled СТАРТ (6 м. 0 с.).
            if (progduration == 0) { button.Content = "Добавьте программы..."; button.IsEnabled=false; }
            if (progduration > 0)
            {
                int displaydurm = progduration / 60; int displaydurs = progduration % 60;
                button.Content = "СТАРТ (" + displaydurm.ToString() + " м. " + displaydurs.ToString() + " с.)"; button.IsEnabled = true;
            }
        }

        private void corlist_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mapping the clicked element to its container ignores clicks on empty space in the
            // list, and the "Не найдено..." placeholder is not queued.
            ListBoxItem lbi = ItemsControl.ContainerFromElement(corlist, e.OriginalSource as DependencyObject) as ListBoxItem;

            if (lbi != null && lbi.Content.ToString() != "Не найдено...")
            {
                proglist.Items.Add(lbi.Content.ToString());
                progduration += corrduration; UpdateButton();
            }
        }

        /// <summary>
        /// Any click on the queue removes only its last entry, whichever item was clicked, and the
        /// total drops by one program's duration.
        /// </summary>
        private void proglist_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (proglist.Items.Count > 0)
            {
                proglist.Items.RemoveAt(proglist.Items.Count - 1);
                progduration -= corrduration;
                if (progduration < 0) progduration = 0;
            }
            UpdateButton();
        }

        private void button_Click_1(object sender, RoutedEventArgs e)
        {
            // A click while not playing starts a fresh run; while playing, clicks alternate
            // between pause and resume, and after a resume the remaining-time label comes back on
            // the next tick.
            if (!playing)
            {
                playedduration = 0; playing = true;
                dispatcherTimer.Start();
            }
            else
            {
                if (paused)
                {
                    paused = false;
                    dispatcherTimer.Start();
                }
                else
                {
                    paused = true;
                    dispatcherTimer.Stop();
                    button.Content = "Продолжить...";
                }
            }
            
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Text documents (.txt)|*.txt";
            bool? result = dlg.ShowDialog();
            
            if (result == true)
            {
                // записываем комплект в файл
                System.IO.StreamWriter sw = new System.IO.StreamWriter(dlg.FileName);
                // Each line is the item's text as shown, so button2_Click can read a saved file
                // back.
                for (int i=0;i<proglist.Items.Count;i++)
                    sw.WriteLine(proglist.Items[i].ToString());
                sw.Close();
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Text documents (.txt)|*.txt";
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                // Open document
                string filename = dlg.FileName;

                // Process open file dialog box results
                string line = "";
                           
                System.IO.StreamReader sr = new System.IO.StreamReader(filename);

                // Lines are appended to the current queue rather than replacing it, and each adds
                // corrduration, so loading the same file twice doubles the total.
                while (sr.EndOfStream == false)
                {

                    line = sr.ReadLine();
                    proglist.Items.Add(line);
                    progduration += corrduration;

                }

                UpdateButton();

                sr.Close();
            }
        }
    }
}
