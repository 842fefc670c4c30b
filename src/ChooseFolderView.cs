using System;

using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("ChooseFolderView")]
	public partial class ChooseFolderView : NSView
	{
		/// <summary>
		/// Both constructors run Initialize, whether the view comes from a handle or from a nib.
		/// </summary>
		public ChooseFolderView (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created from unmanaged code
		[Export ("initWithCoder:")]
		public ChooseFolderView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		
		// Shared initialization code
		void Initialize ()
		{
		}
	}
}
