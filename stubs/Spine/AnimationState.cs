// Stand-in for the Spine 2.x runtime (spine-csharp): AnimationState, which reports when a track's animation completes.
namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        internal AnimationState() { }

        internal void OnComplete(int trackIndex, int loopCount)
        {
            Complete?.Invoke(this, trackIndex, loopCount);
        }
    }
}
