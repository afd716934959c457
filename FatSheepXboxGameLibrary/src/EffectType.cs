namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// Kinds of particle burst, one for each Effect texture.
    /// </summary>
    public enum EffectType
    {
        grass,
        wood,
        wool,
    }
}
