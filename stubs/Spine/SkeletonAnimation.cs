// Stand-in for Spine.Unity's SkeletonAnimation and SkeletonDataAsset: the component keeps the data asset, skin and the animations set on its AnimationState, whose track time runs in Update on the player loop (scaled by timeScale); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        /// <summary>Stub-only: the length an animation without a set duration gets.</summary>
        public static float DefaultAnimationDuration = 1f;

        [NonSerialized] Dictionary<string, float> m_durations;

        /// <summary>Stub-only: sets an animation's length in seconds.</summary>
        public void SetAnimationDuration(string animationName, float seconds)
        {
            if (m_durations == null) m_durations = new Dictionary<string, float>();
            m_durations[animationName ?? ""] = seconds;
        }

        /// <summary>Stub-only: an animation's length in seconds.</summary>
        public float GetAnimationDuration(string animationName)
        {
            float d;
            return m_durations != null && m_durations.TryGetValue(animationName ?? "", out d) ? d : DefaultAnimationDuration;
        }
    }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation, IAnimationStateComponent, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public float timeScale = 1f;
        public bool loop;
        [SerializeField] string _animationName = "";

        [NonSerialized] AnimationState m_state;
        [NonSerialized] Skeleton m_skeleton;
        [NonSerialized] public bool valid;

        public event UpdateBonesDelegate UpdateLocal;
        public event UpdateBonesDelegate UpdateWorld;
        public event UpdateBonesDelegate UpdateComplete;

        /// <summary>The animation state (made by Initialize on first use).</summary>
        public AnimationState state { get { if (m_state == null) Initialize(false); return m_state; } }
        public AnimationState AnimationState { get { return state; } }
        public Skeleton skeleton { get { if (m_skeleton == null) Initialize(false); return m_skeleton; } }
        public Skeleton Skeleton { get { return skeleton; } }
        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        /// <summary>The animation on track 0; setting it plays it with the loop flag.</summary>
        public string AnimationName
        {
            get
            {
                TrackEntry e = m_state == null ? null : m_state.GetCurrent(0);
                return e == null ? null : e.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        /// <summary>Builds the skeleton (with initialSkinName) and a new animation state; with overwrite false
        /// an already valid component is left as it is.</summary>
        public void Initialize(bool overwrite)
        {
            if (valid && !overwrite && m_state != null) return;
            m_skeleton = new Skeleton();
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") m_skeleton.SetSkin(initialSkinName);
            m_state = new AnimationState(name => skeletonDataAsset != null ? skeletonDataAsset.GetAnimationDuration(name) : SkeletonDataAsset.DefaultAnimationDuration);
            valid = true;
            if (!string.IsNullOrEmpty(_animationName)) m_state.SetAnimation(0, _animationName, loop);
        }

        public void ClearState() { if (m_state != null) m_state.ClearTracks(); }

        /// <summary>Advances the animation state by deltaTime (times timeScale).</summary>
        public void Update(float deltaTime)
        {
            if (!valid || m_state == null) return;
            m_state.Update(deltaTime * timeScale);
            if (UpdateLocal != null) UpdateLocal(this);
            if (UpdateWorld != null) UpdateWorld(this);
        }

        void Awake() { Initialize(false); }

        void Update() { Update(Time.deltaTime); }

        public void LateUpdate()
        {
            if (valid && UpdateComplete != null) UpdateComplete(this);
        }
    }
}
