/*
 * Sharing demo shell on the disabled-feature base, holding a message, link and image to share. All
 * are serialized, so the inspector can replace the defaults.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class TwitterDemo : NPDisabledFeatureDemo 
	{
		#region Variables
		
		[SerializeField]
		private	string                  m_shareMessage = "this is what I wanted to share";
		
		[SerializeField]
		private string                  m_shareURL = "http://www.voxelbusters.com";
		
		[SerializeField]
		private Texture2D               m_shareImage;
		
		#endregion
	}
}
