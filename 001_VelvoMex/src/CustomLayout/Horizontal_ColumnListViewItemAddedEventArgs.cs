/*
 * Holds a view and the model object it was made from as event data. Both are set once by the
 * constructor and are read-only after that.
 */
using System;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    public class Horizontal_ColumnListViewItemAddedEventArgs : EventArgs
    {
        private readonly View view;
        private readonly object model;

        /// <summary>
        /// Neither argument is checked for null.
        /// </summary>
        public Horizontal_ColumnListViewItemAddedEventArgs(View view, object model)
        {
            this.view = view;
            this.model = model;
        }

        public View View { get { return this.view; } }

        public object Model { get { return this.model; } }
    }
}
