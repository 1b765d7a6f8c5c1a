/*
 * Fades the caster's Spine skeleton to a target alpha and toggles its collider. With _active, it
 * disables the collider and fades alpha to _opacity; otherwise it fades back to full alpha and
 * re-enables the collider afterwards. A zero _duration applies the end state at once and
 * completes. Otherwise a LeanTween value tween drives the alpha and completes the task in its
 * completion callback. End cancels the tween by id, while Interrupt cancels it and jumps straight
 * to the end state.
 */
using System;
using DG.Tweening;
using Framework.Character;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.Util;
using Spine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class SetInvisible : SkillTask
    {
        [SerializeField]
        private bool _active;

        [SerializeField]
        [Range(0, 10)]
        private float _duration;

        [SerializeField]
        [Range(0, 1)]
        [HideConditional("_active", true)]
        private float _opacity;

        /// <summary>
        /// Id of the running alpha tween, kept so End and Interrupt can cancel it.
        /// </summary>
        private int _id;

        public override void Begin()
        {
            base.Begin();

            if (_active)
            {
                // The collider goes off at the start of a fade-out, before the skeleton has become
                // transparent.
                Caster.ActorCollider.enabled = false;
                if (_duration == 0)
                {
                    Caster.AnimationEngine.Skeleton.Skeleton.A = _opacity;
                    IsCompleted = true;
                }
                else
                {
                    // The fade starts from the skeleton's current alpha, so a fade begun part-way
                    // continues from there, for example from 0.6 down to _opacity.
                    var oldSkeleonAlpha = Caster.AnimationEngine.Skeleton.Skeleton.A;
                    _id = LeanTween.value(gameObject, oldSkeleonAlpha, _opacity, _duration).setOnUpdate((float value) =>
                    {
                        Caster.AnimationEngine.Skeleton.Skeleton.A = value;
                    })
                    .setOnComplete(() =>
                    {
                        IsCompleted = true;
                    }).id;
                }
            }
            else
            {
                if (_duration == 0)
                {
                    Caster.AnimationEngine.Skeleton.Skeleton.A = 1;
                    Caster.ActorCollider.enabled = true;
                    IsCompleted = true;
                }
                else
                {
                    var oldSkeleonAlpha = Caster.AnimationEngine.Skeleton.Skeleton.A;
                    _id = LeanTween.value(gameObject, oldSkeleonAlpha, 1f, _duration).setOnUpdate((float value) =>
                    {
                        Caster.AnimationEngine.Skeleton.Skeleton.A = value;
                    })
                    .setOnComplete(() =>
                    {
                        // While fading back in, the collider stays disabled until the tween
                        // finishes.
                        Caster.ActorCollider.enabled = true;
                        IsCompleted = true;
                    }).id;
                }
            }
        }

        public override void End()
        {
            base.End();  
            LeanTween.cancel(_id);
        }

        public override void Interrupt()
        {
            base.Interrupt();
            LeanTween.cancel(_id);
            if (_active)
            {
                Caster.ActorCollider.enabled = false;
                Caster.AnimationEngine.Skeleton.Skeleton.A = _opacity;
            }
            else
            {
                Caster.AnimationEngine.Skeleton.Skeleton.A = 1;
                Caster.ActorCollider.enabled = true;
            }
            IsCompleted = true;
        }
    }
}
