/*
 * Asks Unity for a screenshot on start, and gives callers the full path where that file is
 * expected under persistentDataPath.
 */
using System.IO;
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class Utility : MonoBehaviour
    {
        #region Unity methods

        void Start()
        {
            // The image is written at the end of the frame, so it is not yet on disk when Start
            // returns.
            Application.CaptureScreenshot("Screenshot.png");
        }

        #endregion

        #region Static methods

        public static string GetScreenshotPath()
        {
            return Path.Combine(Application.persistentDataPath, "Screenshot.png");
        }
        #endregion
    }
}
