// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
// Small host services: the picker's selection mode, exception logging and DPI scaling.
using System;
using System.Drawing;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ABBInternal.StationLogic
{
    public static class SelectionModeHelper
    {
        /// <summary>Sets what a click in the graphics view picks.</summary>
        public static void SetSelectionMode(SelectionModes mode)
        {
            GraphicControl.ActiveGraphicControl.Picker.SelectionMode = mode;
        }
    }
}

namespace ABB.Robotics.RobotStudio.Diagnostics
{
    public static class ApplicationLogger
    {
        /// <summary>Writes the exception to the output pane (and standard output), with its stack trace when asked.</summary>
        public static void LogException(Exception exception, bool includeStackTrace)
        {
            string text = "Exception: " + exception.GetType().Name + ": " + exception.Message;
            if (includeStackTrace && exception.StackTrace != null)
            {
                text += System.Environment.NewLine + exception.StackTrace;
            }
            Logger.AddMessage(new LogMessage(text));
        }
    }
}

namespace RobotStudio.API.Internal
{
    /// <summary>Scales pixel sizes by the screen DPI over 96.</summary>
    public static class DpiSupport
    {
        static float screenScale;

        /// <summary>The screen scale (DPI / 96), at most maxScale when maxScale is above 0.</summary>
        public static int Adjust(int value, float maxScale)
        {
            return (int)Math.Round(value * Scale(maxScale));
        }

        public static Size Adjust(Size value, float maxScale)
        {
            return new Size(Adjust(value.Width, maxScale), Adjust(value.Height, maxScale));
        }

        static float Scale(float maxScale)
        {
            if (screenScale <= 0)
            {
                screenScale = 1f;
                try
                {
                    using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        screenScale = graphics.DpiX / 96f;
                    }
                }
                catch (Exception)
                {
                    // No screen to ask: keep 96 DPI.
                }
            }
            return maxScale > 0 ? Math.Min(screenScale, maxScale) : screenScale;
        }
    }
}
