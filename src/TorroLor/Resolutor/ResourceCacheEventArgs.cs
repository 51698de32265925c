/*
 * Handler signature for resource cache events, taking a sender and ResourceCacheEventArgs.
 */
namespace TorroLor.Resolutor
{
	public delegate void ResourceCacheEventHandler(object sender, ResourceCacheEventArgs args);
}
