/// <summary>
/// Where a view's prefab comes from (PrefabPathAttribute): the downloaded bundles.
/// </summary>
public enum PathType
{
    BundleDownload,
}
