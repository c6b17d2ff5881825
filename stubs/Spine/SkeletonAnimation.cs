// Stand-in for the Spine runtime's Unity component (Spine.Unity.SkeletonAnimation): holds a recording Spine.AnimationState and Spine.Skeleton; draws nothing.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Made at once, so never null (also before Awake).
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.Skeleton skeleton = new Spine.Skeleton();
        public Spine.Skeleton Skeleton { get { return skeleton; } }
        public float timeScale = 1f;

        public SkeletonAnimation() { state.owner = this; }

        void Awake()
        {
            // Instantiate copies field values, so a copy would share the original's state and skeleton: give it its own.
            if (state == null || !ReferenceEquals(state.owner, this))
            {
                var own = new Spine.AnimationState { TimeScale = state?.TimeScale ?? 1f };
                own.owner = this;
                TrackEntry current = state?.GetCurrent(0);
                if (current != null) own.SetAnimation(0, current.Animation.Name, current.Loop);
                state = own;
                skeleton = skeleton?.Copy() ?? new Spine.Skeleton();
            }
            // The component draws through a MeshRenderer, which Unity adds with it.
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
        }
    }
}
