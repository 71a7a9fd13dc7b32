/*
 * Holds state for an address book demo on the disabled-feature base: contact data, their pictures,
 * and a scroll view with its layout sizes.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo 
	{
		#region Variables
		
		private     float                   m_eachColumnWidth;
		
		private     float                   m_eachRowHeight         = 150f;
		
		/// <summary>
		/// Upper limit on how many contacts are rendered.
		/// </summary>
		private     int                     m_maxContactsToRender   = 50;
		
		private     AddressBookContact[]    m_contactsInfo;
		private     Texture[]               m_contactPictures;

		private     GUIScrollView           m_contactsScrollView;
		
		#endregion
	}
}
