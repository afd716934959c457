namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// Kinds of sound effect.
    /// </summary>
    public enum EffectType
    {
        grass,
        wood,
        wool,
    }
}
