/*
 * Runs a pausable background count: a BackgroundWorker steps through 100 steps, reporting to a bar
 * and label, and waits on a ManualResetEvent before each step so a toggle button can hold and
 * resume it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for testPage.xaml
    /// </summary>
    public partial class testPage : Window
    {
        BackgroundWorker m_oWorker;

        readonly ManualResetEvent m_oEvtBusy = new ManualResetEvent(false);

        public testPage()
        {
            InitializeComponent();

            label.Content = "Idle...";
            button1.IsEnabled = false;
            button1.Content = "Pause";
        }

        private void StartWorker()
        {

            // Resuming reaches here with the worker still busy, so only the event is set and no
            // second run starts.
            if (!m_oWorker.IsBusy)
            {
                m_oWorker.RunWorkerAsync();
            }
            m_oEvtBusy.Set();
            label.Content = "In Progress...";
        }

        private void PauseWorker()
        {
            // Pausing takes effect at the worker's next WaitOne; a step already past the wait
            // still reports and sleeps.
            m_oEvtBusy.Reset();
            label.Content += " Paused...";
        }

        private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            button.IsEnabled = true;
            button1.IsEnabled = false;
            button1.Content = "Pause";

        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            prgrs.Value = e.ProgressPercentage;
            label.Content = string.Format("{0}% complete!", e.ProgressPercentage);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            button.IsEnabled = false;
            button1.IsEnabled = true;
            // A new worker is made per run; the start button stays disabled until WorkCompleted,
            // so runs cannot overlap.
            m_oWorker = new BackgroundWorker();
            m_oWorker.WorkerSupportsCancellation = true;
            m_oWorker.WorkerReportsProgress = true;
            m_oWorker.DoWork += new DoWorkEventHandler(DoWork);
            m_oWorker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            m_oWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkCompleted);
            StartWorker();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The toggle state is read from the button's own caption, so the captions "Pause" and
            // "Resume" must stay as set.
            if (button1.Content.ToString().ToLower() == "pause")
            {
                PauseWorker();
                button1.Content = "Resume";
            }
            else
            {
                StartWorker();
                button1.Content = "Pause";
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Reports 1 through 100, sleeping 100 ms per step, so an unpaused run takes about ten
            // seconds.
            for (int i = 0; i < 100; i++)
            {
                m_oEvtBusy.WaitOne();
                m_oWorker.ReportProgress(i + 1);
                Thread.Sleep(100);
            }
        }
    }

}
