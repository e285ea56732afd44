/*
 * Orders list view rows by the text of one column using string.Compare, and gives descending order
 * by swapping the two items rather than negating the result.
 */
using System.Collections;
using System.Windows.Forms;

namespace QUATETRA.Filters
{
	public class CFilterCalculationsListViewSorter : IComparer
	{
		public int CurrentColumn;
		public SortOrder Order = SortOrder.Ascending;
		
		public CFilterCalculationsListViewSorter()
		{
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			ListViewItem itemX = (ListViewItem)x;
			ListViewItem itemY = (ListViewItem)y;

			// Any Order other than Ascending, including None, sorts descending.
			if(Order == SortOrder.Ascending )
			{
				return string.Compare(itemX.SubItems[CurrentColumn].Text, itemY.SubItems[CurrentColumn].Text);
			}
			else
			{
				return string.Compare(itemY.SubItems[CurrentColumn].Text, itemX.SubItems[CurrentColumn].Text);
			}
		}

		#endregion
	}
}
