/*
 * Empty cloud services demo that only inherits the disabled-feature base.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class CloudServicesDemo : NPDisabledFeatureDemo 
	{

	}
}
