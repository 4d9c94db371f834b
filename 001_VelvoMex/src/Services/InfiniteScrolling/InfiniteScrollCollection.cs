/*
 * Observable list that appends the next page itself, guarded so only one load runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace VelvoMex.Services.InfiniteScrolling
{
    // Paged list: InfiniteScrollBehavior calls LoadMoreAsync when the last row appears.
    public interface IInfiniteScrollLoader : IList
    {
        Task LoadMoreAsync();
    }

    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }
        public Func<bool> OnCanLoadMore { get; set; }
        public bool IsLoadingMore { get; private set; }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        public async Task LoadMoreAsync()
        {
            // A load already running, no loader, or a can-load check that is missing or false all
            // return at once, so OnCanLoadMore must be set for any load to happen.
            if (IsLoadingMore || OnLoadMore == null || OnCanLoadMore?.Invoke() != true)
                return;
            // Set before awaiting, so appear events during the fetch stop at the guard instead of
            // starting a second load.
            IsLoadingMore = true;
            try
            {
                var items = await OnLoadMore();
                if (items != null)
                    AddRange(items);
            }
            finally
            {
                // Cleared in finally, so a loader that throws does not block later loads.
                IsLoadingMore = false;
            }
        }
    }
}
