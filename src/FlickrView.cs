/*
 * Plain managed class with only an empty constructor and no state.
 */
using System.Data.SqlClient;
using ObjCRuntime;
using System.Net.Sockets;

using Foundation;
using AppKit;
using FlickrNet;
using WebKit;



namespace FlickrUploader
{
	public class FlickrView
	{
		public FlickrView ()
		{
		}

		
	}
}
