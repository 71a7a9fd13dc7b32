/*
 * Remote notification test shell on the disabled-feature base, keeping only an inspector-set
 * notification type.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{	
	public class RemoteNotificationTest : NPDisabledFeatureDemo 
	{	
		#region Variables
		
		[SerializeField]
		[EnumMaskField(typeof(NotificationType))]
		private NotificationType       m_notificationType; 
		
		#endregion
	}
}
