/*
 * Holds the settings of one named sprite animation: a play speed, a frame range from BeginIndex to
 * EndIndex, whether it loops and a loop delay, all fixed at construction, plus the writable
 * Completed and NonInterruptable flags. Each constructor starts Completed as false, and only the
 * longest one can set NonInterruptable; the other two leave it false.
 */
namespace FatSheepXboxGameLibrary
{
    class Animation
    {
        public readonly float PlaySpeed;
        public readonly int BeginIndex;
        public readonly int EndIndex;
        public readonly bool IsLoop;
        public readonly string Name;
        public readonly float LoopDelay;

        public bool Completed;
        public bool NonInterruptable;

        public Animation(string name, float speed, int begin, int end, bool looping)
        {
            Name = name;
            PlaySpeed = speed;
            BeginIndex = begin;
            EndIndex = end;
            IsLoop = looping;
            // Without an explicit delay, the loop delay reuses the play speed value.
            LoopDelay = speed;
            Completed = false;
            NonInterruptable = false;
        }
        public Animation(string name, float speed, int begin, int end, bool looping, float loopDelay)
        {
            Name = name;
            PlaySpeed = speed;
            BeginIndex = begin;
            EndIndex = end;
            IsLoop = looping;
            LoopDelay = loopDelay;
            Completed = false;
            NonInterruptable = false;
        }
        public Animation(string name, float speed, int begin, int end, bool looping, float loopDelay, bool nonInterruptable)
        {
            Name = name;
            PlaySpeed = speed;
            BeginIndex = begin;
            EndIndex = end;
            IsLoop = looping;
            LoopDelay = loopDelay;
            Completed = false;
            NonInterruptable = nonInterruptable;
        }
    }
}
