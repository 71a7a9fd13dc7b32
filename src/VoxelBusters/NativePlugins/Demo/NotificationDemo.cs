/*
 * Notification demo shell on the disabled-feature base, holding the chosen notification types and
 * a list of scheduled notification IDs.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.Utility;
using VoxelBusters.AssetStoreProductUtility.Demo;

namespace VoxelBusters.NativePlugins.Demo
{	
	public class NotificationDemo : NPDisabledFeatureDemo 
	{
		#region Variables
		
		/// <summary>
		/// Private but serialized, so the types are chosen in the inspector.
		/// </summary>
		[SerializeField]
		[EnumMaskField(typeof(NotificationType))]
		private NotificationType       m_notificationType;
		
		private ArrayList			   m_scheduledNotificationIDList 	   = new ArrayList();
		
		#endregion
	}
}
