namespace Spine.Unity {
	/// <summary>The IAnimationStateComponent interface exposes an AnimationState and allows you to write common code for different spine component types using spine's AnimationState.</summary>
	public interface IAnimationStateComponent {
		/// <summary>
		/// Gets the AnimationState instance.
		/// <b> Do not set this.AnimationState.Tracks to null.</b>
		/// If you need such functionality, do complete component cleanup by calling Dispose.
		/// </summary>
		AnimationState AnimationState { get; }
	}
}
