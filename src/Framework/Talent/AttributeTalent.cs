/*
 * Adds every configured attribute modifier to every player, with this talent recorded as the
 * modifier's source.
 */
using Framework.Attributes;
using UnityEngine;

namespace Framework.Talent
{
    public class AttributeTalent : BaseTalent
    {
        [SerializeField]
        private ModifierData[] _modifierData;
        
        public override void Begin()
        {
			foreach (var item in Players)
			{
				foreach (var mod in _modifierData)
				{
                    item.Attribute.AddModifier(mod.AttributeName, mod.Modifier, this);
                }
			}
        }
    }
}
