/// <summary>
/// Plain lock record: name, target name, level and ID.
/// </summary>
public struct Lock
{
    public string name;
    public string targetName;
    public int level;
    public int ID;
}
