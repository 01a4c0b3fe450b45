/// <summary>
/// Card categories, as plain values that Unity can store in serialized fields.
/// </summary>
[System.Serializable]
public enum CardType
{
    choice,
    speed,
    contextual,
}
