/*
 * Shows a list of path strings in a form whose title holds the caption and how many paths there
 * are.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    public partial class PathsViewer : Form
    {
        public PathsViewer(string caption, ArrayList paths)
        {
            InitializeComponent();
            // For example, the caption "Missing" with 3 paths gives the title "Missing - 3".
            Text = String.Concat(caption, " - ", paths.Count.ToString());
            foreach(string path in paths)
            {
                lvPaths.Items.Add(path);
            }
        }
    }
}
