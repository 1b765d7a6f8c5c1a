/*
 * Adds one configured modifier to an attribute group as soon as the task begins, passing the task
 * itself as the modifier's source, and completes in the same call.
 */
using TelraNor.Inspector;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class AddAttributeMod : Task
    {
        [SerializeField]
        [Background(ColorEnum.Red)]
        private Attributes.AttributeGroup _attributeGroup;

        [SerializeField]
        [Background(ColorEnum.Blue)]
        private Attributes.ModifierData _mod;

        public override void Begin()
        {
            base.Begin();

            _attributeGroup.AddModifier(_mod.AttributeName, _mod.Modifier, this);
            IsCompleted = true;
        }
    }
}
