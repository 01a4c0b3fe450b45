/// <summary>
/// Status effect kinds, where none stands for no active status.
/// </summary>
[System.Serializable]
public enum StatusType
{
    none,
    clairvoyance,
    reduction,
    immunity,
    sensibility,
    inversion,
    blind,
}
