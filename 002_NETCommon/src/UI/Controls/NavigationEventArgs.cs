/*
 * Carries the navigation item whose node was just selected to NavigationEvent handlers.
 */
using System;

namespace NETCommon.UI.Controls
{
    public class NavigationEventArgs : EventArgs
    {
        NavigationItem item;

        public NavigationEventArgs(NavigationItem item)
        {
            this.item = item;
        }

        public NavigationItem Item
        {
            get { return item; }
        }
    }
}
