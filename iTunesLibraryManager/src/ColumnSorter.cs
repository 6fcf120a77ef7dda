/*
 * Orders ListView rows by one column, casting both arguments to ListViewItem and choosing a
 * comparison from SortColumn, which is read on every call. Column 0 compares image indexes, column
 * 1 compares text and column 2 parses text as integers. Any SortOrder other than Ascending
 * reverses the result.
 */
using System.Collections;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    public class ColumnSorter : IComparer
    {
        // Specify the column to be sorted
        public int SortColumn = 1;
        // Specify the order in which to sort (i.e. 'Ascending').
        public SortOrder SortOrder = SortOrder.Ascending;

        // Compare the items
        public int Compare(object x, object y)
        {
            // A non-ListViewItem argument throws InvalidCastException here.
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;

            if (SortColumn == 0) // the Image index
            {
                int val1 = item1.ImageIndex;
                int val2 = item2.ImageIndex;

                // if they are the same we need to sort the Filenames:
                if (val1 == val2)
                {
                    // This tie result ignores SortOrder, so rows with equal images always list
                    // filenames in ascending order.
                    return string.Compare(item1.SubItems[1].Text, item2.SubItems[1].Text);
                }

                if (val1 > val2)
                {
                    if (SortOrder == SortOrder.Ascending)
                        return 1;
                    else
                        return -1;
                }
                else
                {
                    if (SortOrder == SortOrder.Ascending)
                        return -1;
                    else
                        return 1;
                }
                
            }
            else if (SortColumn == 1)
            {
                // Filename:
                int result = string.Compare(item1.SubItems[SortColumn].Text, item2.SubItems[SortColumn].Text);

                // Both Descending and None negate the result, so 1 becomes -1.
                if (SortOrder == SortOrder.Ascending)
                    return result;
                else
                    return (result * (-1));
            }
            else if (SortColumn == 2)
            {
                // Percentage:

                int iNum1 = int.Parse(item1.SubItems[SortColumn].Text);
                // Empty or non-numeric text makes int.Parse throw FormatException.
                int iNum2 = int.Parse(item2.SubItems[SortColumn].Text);

                int result = integerSort(iNum1, iNum2);

                if (SortOrder == SortOrder.Ascending)
                    return result;
                else
                    return (result * (-1));
            }

            // Any column other than 0, 1 or 2 reports every pair as equal.
            return 0;
        }

        /// <summary>
        /// Returns only the sign of the comparison, so (5, 3) gives 1 and (3, 5) gives -1.
        /// </summary>
        private int integerSort(int a, int b)
        {
            if (a == b)
            {
                return 0;
            }
            else if (a > b)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
