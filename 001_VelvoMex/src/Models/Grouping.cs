/*
 * Observable collection tagged with a read-only key; ListItem returns this same instance, so
 * changes through it change the group itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VelvoMex.Models
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; }
        public ObservableCollection<T> ListItem => this;

        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }
    }
}
