/*
 * Status that adds no behavior of its own: StartStatus and End only call the BaseStatus versions.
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
	public class ChangeAllAttributes : BaseStatus 
	{
		public override void StartStatus ()
		{
			base.StartStatus ();
		}

		protected override void End ()
		{
			base.End ();
		}
	}
}
