/*
 * Empty billing demo that only inherits the disabled-feature demo base.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.AssetStoreProductUtility.Demo;

namespace VoxelBusters.NativePlugins.Demo
{
	public class BillingDemo : NPDisabledFeatureDemo 
	{

	}
}
