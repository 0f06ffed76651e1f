namespace SolleNix.Utils.Windows
{
    using System.Drawing;

    /// <summary>
    /// Where the notification area is: the corner of the work area beside the system taskbar.
    /// </summary>
    public static class TrayInfo
    {
        /// <summary>
        /// The work-area corner at the taskbar's end: left edge for a left taskbar, top for a top
        /// one, otherwise right and bottom (in device pixels).
        /// </summary>
        public static Point GetTrayLocation()
        {
            var taskBarInfo = new AppBarInfo();
            taskBarInfo.GetSystemTaskBarPosition();
            Rectangle workArea = taskBarInfo.WorkArea;

            int x = taskBarInfo.Edge == AppBarInfo.ScreenEdge.Left ? workArea.Left : workArea.Right;
            int y = taskBarInfo.Edge == AppBarInfo.ScreenEdge.Top ? workArea.Top : workArea.Bottom;
            return new Point(x, y);
        }
    }
}
