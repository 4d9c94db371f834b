/*
 * Declares the handler signature taking a sender and Horizontal_ColumnListViewItemAddedEventArgs.
 */
namespace VelvoMex.CustomLayout
{
    public delegate void Horizontal_ColumnListViewItemAddedEventHandler(object sender, Horizontal_ColumnListViewItemAddedEventArgs args);
}
