/// <summary>
/// Reponse JSON de getVersion.php : la version et si l'application est active.
/// </summary>
[System.Serializable]
public class VersionStructure
{
    public string version;
    public bool bActif;
}
