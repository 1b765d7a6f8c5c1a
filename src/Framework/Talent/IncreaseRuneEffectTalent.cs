/*
 * Scales the modifier of each listed rune status by the configured fraction.
 */
using Framework.Status;
using UnityEngine;

namespace Framework.Talent
{
	public class IncreaseRuneEffectTalent : BaseTalent
	{
		[SerializeField]
		[Range(0, 1)]
		private float _percentage;

		[SerializeField]
		private AttributeStatus[] _runes;

		public override void Begin()
		{
			base.Begin();
			foreach (var item in _runes)
			{
				// Changes the value in place: with 0.2, a value of 10 becomes 12.
				item.Mod.Modifier.Value += item.Mod.Modifier.Value * _percentage;
			}
		}
	}
}
