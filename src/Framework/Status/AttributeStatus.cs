/*
 * Status that, when started on an Actor, lifts itself by the actor's Height and adds its modifier
 * to the named attribute with itself as source. End removes every modifier from that source.
 */
using DG.Tweening;
using TelraNor.Attributes;
using Framework.Attributes;
using Framework.Character;
using Framework.Skill;
using Framework.Util;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status {
public class AttributeStatus : BaseStatus
{
	[SerializeField]
	private ModifierData _mod;
	private Actor _actor;

	public float Value {
		get { return _mod.Value; }
	}

	public AttributeModType ModType {
		get { return _mod.ModType; }
	}

	public ModifierData Mod {
		get { return _mod; }
	}


    protected override void Awake ()
	{
		base.Awake ();
		// Setting the source in Awake ties the modifier to this status before StartStatus adds it.
		_mod.Modifier.Source = this;
	}

	public override void StartStatus ()
	{
		base.StartStatus ();
		_actor = GetComponentInParent<Actor> ();
		if (_actor != null) {

            // Modify status position at height of actor
            var pos = transform.position;
            pos.y += _actor.Height;
            transform.position = pos;
            
            _actor.Attribute.AddModifier (_mod.AttributeName, _mod.Modifier, this);
		}
	}

	protected override void End ()
	{
		base.End ();
		if (_actor != null) {
			_actor.Attribute.RemoveModifiersFromSource (this);

		}
	}
}
}
