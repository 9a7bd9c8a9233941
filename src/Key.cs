/// <summary>
/// Plain key record with a name, level and ID.
/// </summary>
public struct Key
{
    public string name;
    public int level;
    public int ID;
}
