/*
 * A negative status that raises the damage the host actor receives. It adds a PercentAdd modifier
 * to the "dmg receive mul" attribute on start and removes the same modifier at End.
 */
using TelraNor.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
	public class Vulnerable : BaseStatus
    {
		public float ReceiveMoreDamagePercentage { 
            get { return _receiveMoreDamagePercentage; } 
            set { _receiveMoreDamagePercentage = value; } 
        }

		[SerializeField]
		private float _receiveMoreDamagePercentage;

		private AttributeModifier _mod;

		private Actor _actor;

		protected override void Awake()
		{
			base.Awake();
			IsNegative = true;
			// Built once from the serialized float, so a later write to
			// ReceiveMoreDamagePercentage does not change this modifier.
			_mod = new AttributeModifier(_receiveMoreDamagePercentage, AttributeModType.PercentAdd, this);		
		}

		public override void StartStatus ()
		{
			base.StartStatus ();
			_actor = GetComponentInParent<Actor>();
			if (_actor != null)
			{
				_actor.Attribute.AddModifier("dmg receive mul", _mod, this);
			}        
		}

		protected override void End ()
		{
			base.End ();
			if (_actor != null)
			{
				_actor.Attribute.RemoveModifier("dmg receive mul", _mod);
			}
		}
	}
}
