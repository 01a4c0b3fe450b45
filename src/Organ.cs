/// <summary>
/// Body organs a value can name, with none meaning no organ.
/// </summary>
[System.Serializable]
public enum Organ
{
    none,
    stomach,
    heart,
    liver,
    bones,
    brain,
}
