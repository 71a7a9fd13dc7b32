/*
 * Holds the settings an in-app browser demo takes from the inspector: a page address, inline HTML,
 * script text, an expression to evaluate and a list of URL schemes.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class WebViewDemo : NPDisabledFeatureDemo
    {
        #region Fields

        [SerializeField]
        private     string      m_url;

        [SerializeField]
        [Multiline(6)]
        private     string      m_HTMLString;

        [SerializeField]
        private     string      m_javaScript;

        [SerializeField]
        private     string      m_evalString;
        
        /// <summary>
        /// Starts with three schemes, and any array set in the inspector replaces it.
        /// </summary>
        [SerializeField]
        private     string[]    m_schemeList    = new string[] { "unity", "mailto", "tel" };

        #endregion
    }
}
