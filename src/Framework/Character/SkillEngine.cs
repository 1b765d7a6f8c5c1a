/*
 * Holds an actor's skills, queues cast requests by priority and runs at most one queued skill at a
 * time. CastSkillById and ForceCastSkillById only enqueue, so a cast request returns before the
 * skill starts. Tick, called from outside each frame, updates every skill and keeps
 * _availableSkills in step with which active skills can fire. It then dequeues the next skill when
 * none is current and clears the current one once it stops executing. Skills are looked up by Id
 * through _allSkillDict, which SwapActiveSkillById can remap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Priority_Queue;
using TelraNor.Util;
using TelraNor.EventSystem;
using Framework.Skill;

namespace Framework.Character
{
	[DisallowMultipleComponent]
	public class SkillEngine : MonoBehaviour
	{
		[SerializeField] private List<BaseSkill> _activeSkills;
		public List<BaseSkill> ActiveSkills { get { return _activeSkills; } }

		private BaseSkill[] _allSkills;
		public BaseSkill[] AllSkills { get { return _allSkills; } }

		private BaseSkill _currentSkill;
		public BaseSkill CurrentSkill { get { return _currentSkill; } }

		public bool IsLocked { get; set; }

		private Dictionary<int, BaseSkill> _allSkillDict;

		/// <summary>
		/// SimplePriorityQueue dequeues the lowest priority value first, so skills with smaller
		/// Priority numbers are cast earlier.
		/// </summary>
		private SimplePriorityQueue<BaseSkill, int> _skillQueue;
		public bool HasWaitingSkills { get { return _skillQueue.Count > 0; } }

		private List<BaseSkill> _swappedTempList;

        /// <summary>
        /// Cooldowns are recorded in Awake, so later changes to a skill's Cooldown don't alter what
        /// GetDefaultCooldown returns.
        /// </summary>
        private Dictionary<int, float> _defaultCooldownDict;

		private List<BaseSkill> _availableSkills;
		private List<float> _availableSkillScores;
		public bool NoSkillAvailable { get { return _availableSkills.Count == 0; } }

		/// <summary>
		/// Being Locked or executing any skill
		/// </summary>
		public bool IsBusy
		{
			get
			{
				// Only a skill that is executing and has LockOtherSkill set counts; the engine's
				// own IsLocked isn't checked here.
				for (int i = 0; i < _allSkills.Length; i++)
				{
					BaseSkill sk = _allSkills[i];
					if (sk.IsExecuting && sk.LockOtherSkill) return true;
				}

				return false;
			}
		}

		private void Awake()
		{
			_swappedTempList = new List<BaseSkill>(6);

			_skillQueue = new SimplePriorityQueue<BaseSkill, int>();

            // _allSkills takes every BaseSkill on this object and beneath it, while the dictionary
            // below indexes only active direct children.
            _allSkills = GetComponentsInChildren<BaseSkill>();
			_allSkillDict = new Dictionary<int, BaseSkill>();

			_activeSkills = new List<BaseSkill>(3);

			_defaultCooldownDict = new Dictionary<int, float>(3);

			_availableSkills = new List<BaseSkill>(3);
			_availableSkillScores = new List<float>(3);

			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if(!child.gameObject.activeInHierarchy)
                {
					continue;
                }

				BaseSkill sk = child.GetComponent<BaseSkill>();
				if (sk != null)
				{
					// Auto-cast and locked skills stay out of the active list that SetSilence,
					// GetSkill and random casting draw from.
					if (!sk.AutoCast && !sk.IsLocked)
					{
						_activeSkills.Add(sk);
					}

					// A duplicate Id among the children makes Dictionary.Add throw.
					_allSkillDict.Add(sk.Id, sk);
					_defaultCooldownDict.Add(sk.Id, sk.Cooldown);
				}
			}

		    // Every active skill starts out available; Tick removes skills that later become busy
		    // or locked.
		    for (var i = 0; i < _activeSkills.Count; i++)
		    {
		        BaseSkill sk = _activeSkills[i];
		        _availableSkills.Add(sk);
		    }
        }

		public void Tick()
		{
			for (int i = 0; i < _allSkills.Length; i++)
			{
				// Skills are ticked even while the engine is locked; only availability and queue
				// handling stop.
				_allSkills[i].Tick();
			}

			if (IsLocked) return;

			// Update Available Skills
			for (var i = 0; i < _activeSkills.Count; i++)
			{
				var sk = _activeSkills[i];
				// A skill is added when it is idle, off cooldown and unlocked, and removed as soon
				// as any of these stops holding.
				if (!sk.IsExecuting && !sk.IsCooldowning && !sk.IsLocked && !_availableSkills.Contains(sk))
				{
					_availableSkills.Add(sk);
				}
				else if (_availableSkills.Contains(sk))
				{
					if (sk.IsExecuting || sk.IsCooldowning || sk.IsLocked)
					{
						_availableSkills.Remove(sk);
					}
				}
			}

			// Cast next skill in queue if the current skill is done
			if (_currentSkill == null && _skillQueue.Count > 0)
			{
				// Starting a skill only happens when none is current, which keeps execution to one
				// queued skill at a time.
				_currentSkill = _skillQueue.Dequeue() as BaseSkill;
				_currentSkill.Cast();
			}

			// Current skill done
			if (_currentSkill != null && !_currentSkill.IsExecuting)
			{
				_currentSkill = null;
			}
		}

		public float GetDefaultCooldown(int id)
		{
			// -1 is returned for an id that wasn't recorded in Awake.
			if (_defaultCooldownDict.ContainsKey(id)) return _defaultCooldownDict[id];
			return -1;
		}

		public void InterrupAllSkills()
		{
			_skillQueue.Clear();
			InteruptCurrentSkill();
		}

		public void SwapActiveSkillById(int oldSkillId, int newSkillId)
		{
			if (_allSkillDict.ContainsKey(oldSkillId) && _allSkillDict.ContainsKey(newSkillId))
			{
				BaseSkill oldSk = _allSkillDict[oldSkillId] as BaseSkill;
				BaseSkill newSk = _allSkillDict[newSkillId] as BaseSkill;

				// The two ids trade skills in the dictionary, so casting oldSkillId afterwards
				// yields the new skill and casting newSkillId yields the old one.
				_allSkillDict[oldSkillId] = newSk;
				_allSkillDict[newSkillId] = oldSk;

				// The queue is rebuilt: entries for the new skill are dropped and entries for the
				// old one become the new one; e.g. queue [old, C] becomes [new, C], and [new, old]
				// becomes [new].
				_swappedTempList.Clear();
				foreach (BaseSkill sk in _skillQueue)
				{
					if (sk.Id != newSk.Id)
					{
						_swappedTempList.Add(sk);
					}
				}

				for (int i = 0; i < _swappedTempList.Count; i++)
				{
					BaseSkill sk = _swappedTempList[i];
					if (sk.Id == oldSk.Id)
					{
						_swappedTempList[i] = newSk;
					}
				}

				_skillQueue.Clear();

				foreach (BaseSkill sk in _swappedTempList)
				{
					_skillQueue.Enqueue(sk, sk.Priority);
				}
			}
		}

		public bool CastSkillById(int id)
		{
			if (!_allSkillDict.ContainsKey(id)) return false;

			BaseSkill sk = _allSkillDict[id];
			// The request is refused while the engine or the skill is locked, cooling down or
			// already executing.
			if (IsLocked || sk.IsLocked || sk.IsCooldowning || sk.IsExecuting) return false;

			// A skill already in the queue isn't queued twice.
			if (_skillQueue.Contains(sk)) return false;

			if (_currentSkill != null)
			{
				// A running skill with id -1, which PlayerInput's attack requests, gives way to
				// any other skill; a MultiTaskSkill is interrupted only while its current task is
				// a RunningToTargetTask and the new skill has a smaller Priority value.
				if(_currentSkill.Id == -1 && sk.Id != -1)
				{
					InteruptCurrentSkill();
				}
				else if (_currentSkill.GetType() == typeof(MultiTaskSkill) && sk.Priority < _currentSkill.Priority)
				{
					MultiTaskSkill msk = _currentSkill as MultiTaskSkill;
					if (msk.CurrentTask != null && msk.CurrentTask.GetType() == typeof(Tasks.RunningToTargetTask))
					{
						InteruptCurrentSkill();
					}
				}
			}

			// Listeners are told about the request with this object's instance id before the skill
			// is queued; true means queued, not cast.
			Messenger.Broadcast("recast", gameObject.GetInstanceID(), sk);
			_skillQueue.Enqueue(sk, sk.Priority);

			return true;
		}

		/// <summary>
		/// Only the skill's own lock is checked: the engine lock, cooldown, execution and an
		/// existing queue entry don't stop enqueueing.
		/// </summary>
		public void ForceCastSkillById(int id)
        {
			if (!_allSkillDict.ContainsKey(id)) return;

			BaseSkill sk = _allSkillDict[id];

			if (sk.IsLocked) return;

			Messenger.Broadcast("recast", gameObject.GetInstanceID(), sk);
			_skillQueue.Enqueue(sk, sk.Priority);
		}

		public void SetLockSkill(int id, bool isLocked)
		{
			if (_allSkillDict.ContainsKey(id))
				_allSkillDict[id].IsLocked = isLocked;
			else
			{
				Debug.Log(gameObject.name + " SetLockSkill id does not exists " + id);
			}
		}

		/// <summary>
		/// Every active skill from index 1 onward gets the silence flag as its lock, and index 0
		/// keeps its lock state.
		/// </summary>
		public void SetSilence(bool silence)
		{
			// Skip the attack skill
			for (int i = 1; i < _activeSkills.Count; i++)
			{
				_activeSkills[i].IsLocked = silence;
			}
		}

		/// <summary>
		/// The index points into _activeSkills and is not a skill Id; an index out of range throws.
		/// </summary>
		public float GetSkillRange(int index)
		{
			return _activeSkills[index].CastingRange;
		}

		public BaseSkill GetSkill(int index)
		{
			return _activeSkills[index];
		}

		public BaseSkill GetSkillById(int id)
		{
			if (_allSkillDict.ContainsKey(id))
				return _allSkillDict[id];
			else
			{
				return null;
			}
		}

		public bool IsCurrentSkill(BaseSkill skill)
		{
			if (_currentSkill == null) return false;

			return (skill == _currentSkill);
		}

		public bool HasSkillId(int id)
		{
			return _allSkillDict.ContainsKey(id);
		}

		public void InteruptCurrentSkill()
		{
			if (_currentSkill != null)
			{
				// Only the current skill is stopped, and queued skills stay queued;
				// InterrupAllSkills clears the queue before calling this.
				_currentSkill.Stop();
				_currentSkill = null;
			}
		}

		public void ResetAllSkills()
		{
			foreach (BaseSkill sk in _allSkills)
			{
				sk.Reset();
			}
		}

		public bool CastRandomAvailableSkill()
		{
			// Returns false without casting when the engine is locked or busy, or when no active
			// skill is available.
			if (IsLocked || IsBusy || _activeSkills.Count == 0 || _availableSkills.Count == 0) return false;

			_availableSkillScores.Clear();

			for (int i = 0; i < _availableSkills.Count; i++)
			{
				_availableSkillScores.Add(_availableSkills[i].Favour);
			}

			// Each available skill's Favour is its score, and RandomCollectionIndexByChance picks
			// the index; the pick still goes through CastSkillById, so true means queued.
			int index = _availableSkillScores.RandomCollectionIndexByChance();
			BaseSkill requiredSkill = _availableSkills[index];

			return CastSkillById(requiredSkill.Id);
		}
	}
}
