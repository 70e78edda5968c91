/// <summary>
/// One entry of a ClothingPackage's old info list, kept only so saved packages still load; no code
/// reads it.
/// </summary>
[System.Serializable]
public class ClothingPackageInfo
{
}
