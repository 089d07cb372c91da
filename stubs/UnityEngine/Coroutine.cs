// Stand-in for UnityEngine's yield instructions: WaitForSeconds (scaled time) and the Coroutine handle
// that a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool bDone;
    }
}
