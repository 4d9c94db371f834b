/*
 * Event data holding one read-only flag that is set when the object is constructed.
 */
using System;
namespace VelvoMex.Services.InfiniteScrolling
{
	public class LoadingMoreEventArgs : EventArgs
	{
		public LoadingMoreEventArgs(bool isLoadingMore)
		{
			IsLoadingMore = isLoadingMore;
		}

		public bool IsLoadingMore { get; }
	}
}
