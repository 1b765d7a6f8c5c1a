/*
 * Adds the serialized modifier to each player's "healing mul" attribute, passing null as the
 * source.
 */
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Talent
{
	public class IncreaseBuffHealthTalent : BaseTalent
	{
		[SerializeField]
		private AttributeModifier _mod;

		public override void Begin()
		{
			base.Begin();
			foreach (var item in Players)
			{
				item.Attribute.AddModifier("healing mul", _mod, null);
			}
		}
	}
}
