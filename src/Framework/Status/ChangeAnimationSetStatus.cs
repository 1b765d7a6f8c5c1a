/*
 * Status that switches the bearer's AnimationEngine to the set named by _setKeyword on start, and
 * back to the default set on End. With no AnimationEngine above it, both steps do nothing.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Status {
public class ChangeAnimationSetStatus : BaseStatus 
{
	[SerializeField]
	private string _setKeyword;
	private AnimationEngine _animationEngine;

	public override void StartStatus ()
	{
		base.StartStatus ();
		_animationEngine = GetComponentInParent<AnimationEngine> ();
		if (_animationEngine != null) {
			_animationEngine.ChangeAnimationSet (_setKeyword);
		}
	}

	protected override void End ()
	{
		base.End ();
		if (_animationEngine != null) {
			_animationEngine.ChangeToDefaultAnimationSet ();
		}
	}
}
}
