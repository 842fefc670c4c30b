// Stand-in for the Awesomium browser control, which no registry here serves. A browser engine is
// not rebuilt: this WebControl hands on to WPF's own WebBrowser, navigating to Source and raising
// LoadingFrameComplete with the page's URL each time a page has loaded.
using System;
using System.Windows.Controls;
using Awesomium.Core;

namespace Awesomium.Windows.Controls
{
    public class WebControl : ContentControl
    {
        private readonly WebBrowser browser = new WebBrowser();

        public WebControl()
        {
            Content = browser;
            browser.LoadCompleted += (sender, e) =>
            {
                if (LoadingFrameComplete != null)
                    LoadingFrameComplete(this, new FrameEventArgs(e.Uri));
            };
        }

        public event FrameEventHandler LoadingFrameComplete;

        public Uri Source
        {
            get { return browser.Source; }
            set { browser.Navigate(value); }
        }
    }
}

namespace Awesomium.Core
{
    public delegate void FrameEventHandler(object sender, FrameEventArgs e);

    public class FrameEventArgs : EventArgs
    {
        public FrameEventArgs(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; private set; }
    }
}
