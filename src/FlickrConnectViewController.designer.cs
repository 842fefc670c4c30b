using System;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	partial class FlickrConnectViewController
	{
		[Outlet]
		AppKit.NSButton connectFlickr { get; set; }

		[Outlet]
		AppKit.NSView FLConnectCustomSubView { get; set; }

		[Outlet]
		AppKit.NSView FLConnectView { get; set; }

		[Outlet]
		AppKit.NSView FlTopCustomView { get; set; }

		[Outlet]
		AppKit.NSTextField getStartedlabel { get; set; }

		[Outlet]
		AppKit.NSView parentFLConnectView { get; set; }

		[Action ("connectFlickrButton:")]
		partial void connectFlickrButton (Foundation.NSObject Sender);
	}
}
