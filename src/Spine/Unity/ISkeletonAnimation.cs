namespace Spine.Unity {
#region SkeletonComponent Interface
	/// <summary>
	/// Handlers receive the component that raised the event, so one handler can serve several
	/// skeletons.
	/// </summary>
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animatedSkeletonComponent);

	// SkeletonComponents provide events for binding logic to a point in the update loop.
	// All ISkeletonAnimation components implement this interface.
	/// <summary>Any SkeletonComponent that provides updates on three specific points in the update loop. These events are timed for binding custom secondary transforms to the skeleton.</summary>
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
		void LateUpdate ();
		/// <summary>
		/// Same member as ISkeletonComponent.Skeleton, but the two interfaces are unrelated; a
		/// class may implement both.
		/// </summary>
		Skeleton Skeleton { get; }
	}
#endregion

#region SkeletonComponent Interface
	/// <summary>The ISkeletonComponent interface exposes a Skeleton and allows you to write common code for different spine component types using Skeleton.</summary>
	public interface ISkeletonComponent {
		/// <summary>
		/// Gets the SkeletonAnimation instance.
		/// Do not access this in MonoBehaviour.Awake.
		/// </summary>
		SkeletonDataAsset SkeletonDataAsset { get; }
		/// <summary>
		/// Gets the Skeleton instance.
		/// Do not access this in MonoBehaviour.Awake.
		/// </summary>
		Skeleton Skeleton { get; }
	}
#endregion
}
