namespace FatSheepXboxGameLibrary
{
    /// <summary>
    /// EATING is the state while being eaten. EATEN is the state where the character is found dead
    /// inside the snail.
    /// </summary>
    public enum CharacterAction
    {
        IDLE,   // do nothing
        MOVING, // walk in a direction
        CALLING, // call one sheep
        ATTACKING, // attack the monsters or steel sheep
        FALLING, // fall into the hole
        EATING,  // being eaten by a snail
        SQUISHED, // squished by a trap but not dead
        EATEN, // eaten by a snail and found dead inside the snail
        Carry, // carry a sheep

        // The game's names for the same actions.
        Idle = IDLE,
        Move = MOVING,
        Call = CALLING,
        Attack = ATTACKING,
    }
}
