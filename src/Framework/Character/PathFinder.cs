/*
 * Moves an actor straight toward a target and, when the grid reports the next cell in that
 * direction unwalkable and a circle cast finds an obstacle, switches to following a grid path
 * requested from GridManager around it. MoveTo drives each frame: it either steps directly with
 * Vector3.MoveTowards or walks the cached path cell by cell. The fields _avoidingObstacle, _path,
 * _currentIndex and _tmpDestination are shared between MoveTo, the OnFindingPathComplete callback
 * and ResetPath. IsStuck and Unstuck detect being inside an obstacle collider and teleport out,
 * and Unstuck reads the hit that IsStuck stored, so IsStuck must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraNor.Extensions;
using Framework.PathFinding;
using EpPathFinding.cs;

namespace Framework.Character
{
	public class PathFinder : BaseMovementEngine
	{
		[SerializeField] private float _rayLength = 1;

		[SerializeField]
		[Range(0, 10)]
		private float _recheckDestinationPeriod = 3;

		[SerializeField]
		[Range(0, 10)]
		private float _interuptPathDist = 5;

		private Actor _actor;

		private GridPos _startCell;

		private GridPos _endCell;

		private GridPos _currentTargetCell;

		private Vector3 _destination;
		private Vector3 _tmpDestination;

		private int _currentIndex;
		private List<GridPos> _path;

		private bool _avoidingObstacle;
		private Blockable _currentObstacle;

		private RaycastHit2D[] _hits;
		private RaycastHit2D[] _stucks;

		private float _recheckDestinationTimer;

		public List<GridPos> Path { get { return _path; } }

		protected override void Awake()
		{
			base.Awake();

			_actor = GetComponent<Actor>();

			_startCell = new GridPos();
			_endCell = new GridPos();

			// Both arrays hold one slot, so each non-alloc circle cast records at most its first
			// hit; Unstuck later reads _stucks[0] as filled by IsStuck.
			_hits = new RaycastHit2D[1];
			_stucks = new RaycastHit2D[1];
		}

		private void OnDisable()
		{
			ResetPath();
		}

		/// <summary>
		/// Clearing _avoidingObstacle sends MoveTo back to direct movement on its next call; it
		/// also runs on disable, so a re-enabled actor doesn't resume an old path.
		/// </summary>
		private void ResetPath()
		{
			_avoidingObstacle = false;
			_path = null;
			_currentIndex = 0;
		}

		public override bool MoveDirection(Vector3 direction, float speed)
		{
			if (BlockMovement)
			{
				return false;
			}

			if (!IsMoving)
			{
				IsMoving = true;
			}

			CurrentDirection = Vector3.Normalize(direction);

			SyncGraphicDirection(CurrentDirection);

			// Step length is speed times frame time, e.g. speed 3 at 0.02 s moves 0.06 units, and
			// Bound() then clamps the result; unlike MoveTo, no obstacle check happens here.
			CachedTransform.Translate(CurrentDirection * Time.deltaTime * speed, Space.World);

			Bound();

			return true;
		}

		public override bool MoveTo(Vector3 position, float speed)
		{
			if (BlockMovement)
			{
				return false;
			}

			// The target is clamped first, so both the direction and any path request aim at a
			// point inside the bound.
			position = Bound(position);

			if (!IsMoving)
			{
				IsMoving = true;
			}

			Vector3 normalDir = Vector3.Normalize(position - CachedTransform.position);

			if (!_avoidingObstacle)
			{
				// The grid check is made first, and the physics cast below only runs when the grid
				// says the next cell in this direction is blocked.
				bool isObstructed = !Grid.IsWalkableCellDirection(CurrentCell, normalDir);

				if (isObstructed)
				{
					// Check for obstacles
					_recheckDestinationTimer = 0;

					// The cast reaches half the actor's width plus the speed plus one cell, e.g.
					// width 1, speed 2 and cell size 0.5 give 0.5 + 2 + 0.5 = 3 units.
					float castDis = (_actor.Width / 2) + speed + Grid.CellSize;
					int hitsCount = Physics2D.CircleCastNonAlloc(CachedTransform.position, 0.1f, normalDir, _hits, castDis, ObstacleMask);

					if (hitsCount > 0)
					{
						_avoidingObstacle = true;

						_currentObstacle = _hits[0].collider.GetComponent<Blockable>();

						Vector3Int cellPosition = CurrentCell;
						GridPos currentCellPos = new GridPos(cellPosition.x, cellPosition.y);
						
						Vector3Int collidingCell = Grid.WorldToCell(position);

						// The path goal is the destination's cell only if that cell lies on the
						// obstacle's border; otherwise the obstacle supplies the border cell to
						// exit through, given the current cell and normalDir.
						bool containedInBorder = _currentObstacle.IsOnBorder(Grid, collidingCell);

						if (!containedInBorder)
						{
							collidingCell = _currentObstacle.GetExitBorderCell(Grid, cellPosition, normalDir);
						}

						// With a movement bound, a goal cell outside it cancels avoidance instead
						// of requesting a path; when a request is refused, avoidance also ends and
						// the actor moves straight this frame.
						if (UsingMovementBound)
						{
							Vector3 worldPos = Grid.CellToWorld(collidingCell);
							if (MovementBound.Contains(worldPos))
							{
								GridPos collidingCellPos = new GridPos(collidingCell.x, collidingCell.y);
								// The path is delivered through OnFindingPathComplete, and the
								// request is tagged with this component's instance id.
								bool result = GridManager.Instance.RequestPath(GetInstanceID(), AgentLayer, currentCellPos, collidingCellPos, OnFindingPathComplete);

								if (result)
								{
									_destination = position;
								}
								else
								{
									_avoidingObstacle = false;
								}
							}
							else
							{
								_avoidingObstacle = false;
							}
						}
						else
						{
							GridPos collidingCellPos = new GridPos(collidingCell.x, collidingCell.y);
							bool result = GridManager.Instance.RequestPath(GetInstanceID(), AgentLayer, currentCellPos, collidingCellPos, OnFindingPathComplete);

							if (result)
							{
								_destination = position;
							}
							else
							{
								_avoidingObstacle = false;
							}

						}
					}
				}
				else
				{
					_avoidingObstacle = false;
				}
			}

			if (!_avoidingObstacle)
			{
				_destination = position;

				if (UsingMovementBound)
				{
					Bound();
				}

				CurrentDirection = normalDir;
			
				SyncGraphicDirection(CurrentDirection);

				CachedTransform.position = Vector3.MoveTowards(CachedTransform.position, position, Time.deltaTime * speed);
			}
			else
			{
				// Follows the current waypoint _tmpDestination; if no path has been delivered or
				// every cell has been walked, ResetPath ends avoidance and the next call moves
				// straight again.
				if (_path != null && _currentIndex < _path.Count)
				{
					CurrentDirection = Vector3.Normalize(_tmpDestination - CachedTransform.position);

					SyncGraphicDirection(CurrentDirection);

					CachedTransform.position = Vector3.MoveTowards(CachedTransform.position, _tmpDestination, Time.deltaTime * speed);

					// Check Reached
					if (CachedTransform.position.Compare(_tmpDestination, 0.0001))
					{
						// Reaching the last cell finishes the detour; otherwise the index advances
						// and the next cell's world position becomes the waypoint.
						if (_currentIndex == _path.Count - 1)
						{
							ResetPath();
						}
						else
						{
							_currentIndex += 1;

							_currentTargetCell = _path[_currentIndex];
							_tmpDestination = Grid.CellToWorld(_currentTargetCell);
						}
					}
				}
				else
				{
					ResetPath();
				}
			}

			Bound();

			return true;
		}

		private void OnFindingPathComplete(List<GridPos> path)
		{
			_path = path;

			_currentIndex = 0;

			_tmpDestination = CachedTransform.position;

			if (UsingMovementBound && path != null)
			{
				// The loop walks backwards so RemoveAt doesn't shift cells not yet checked; path
				// is the same list just stored in _path, so the trimming applies to the route that
				// gets followed.
				for (int i = path.Count - 1; i >= 0; i--)
				{
					Vector3 cellWPos = Grid.CellToWorld(path[i]);
					
					if (!MovementBound.Contains(cellWPos))
					{
						path.RemoveAt(i);
					}
				}
			}

			// When trimming leaves no cells, or no path came back, avoidance is cancelled and
			// MoveTo falls back to straight movement.
			if (_path != null && _path.Count > 0)
			{
				_currentTargetCell = _path[0];
				_tmpDestination = Grid.CellToWorld(_currentTargetCell);
			}
			else
			{
				_avoidingObstacle = false;
			}
		}

		public override bool IsStuck()
		{
			// A zero direction and 0.1 distance make this a test of what overlaps a 0.1-radius
			// circle at the actor's position; the actor counts as stuck only when that collider's
			// bounds contain its position.
			int stucksCount = Physics2D.CircleCastNonAlloc(CachedTransform.position, 0.1f, Vector3.zero, _stucks, 0.1f, ObstacleMask);
			if (stucksCount > 0)
			{
				for (int i = 0; i < _stucks.Length; i++)
				{
					RaycastHit2D stuckInfo = _stucks[i];

					if (stuckInfo != default(RaycastHit2D))
					{
						if (stuckInfo.collider.bounds.Contains(CachedTransform.position))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Put object to outside of the blockable
		/// </summary>
		public override void Unstuck()
		{
			// Get bound center
			Collider2D stuckCol = _stucks[0].collider;
			Bounds bounds = stuckCol.bounds;
			Vector3 stuck = bounds.center;
			Vector3 temp = CachedTransform.position;

			// Get forward direction
			Vector3 unstuckDirection = Vector3.zero;
			Vector3 escapePos = Vector3.zero;
			float comparisonValue;

			if (IsMoving)
			{
				// While moving, the escape goes back against the movement direction.
				unstuckDirection = -CurrentDirection;
			}
			else
			{
				// When standing still, the axis comes from the offset to the collider's center:
				// horizontal when |xDiff| ≤ |yDiff|, else vertical, signed by that offset; e.g.
				// offset (0.2, -0.5) gives Vector3.right.
				float xDiff = temp.x - stuck.x;
				float yDiff = temp.y - stuck.y;

				if (Mathf.Abs(xDiff) <= Mathf.Abs(yDiff))
				{
					unstuckDirection = Vector3.right * Mathf.Sign(xDiff);
					comparisonValue = bounds.size.x / 2;
				}
				else
				{
					unstuckDirection = Vector3.up * Mathf.Sign(yDiff);
					comparisonValue = bounds.size.y / 2;
				}

				unstuckDirection = Vector3.Normalize(unstuckDirection);
			}

			// The escape is the point on the bounds closest to a spot 10 units along that
			// direction, pushed 0.3 units further out.
			Vector3 temp1 = temp + unstuckDirection * 10;
			escapePos = bounds.ClosestPoint(temp1) + unstuckDirection * 0.3f;

			// Any detour is dropped, because the actor is about to be teleported.
			if (_path != null)
			{
				_path = null;
				_currentIndex = 0;
				_avoidingObstacle = false;
			}

			// If the point beside the bounds isn't available, the fallback is the first walkable
			// cell along the escape direction from the current cell, searched with a limit of 20.
			if (CheckingPositionAvailable(escapePos))
			{
				Teleport(escapePos);
			}
			else
			{
				Vector3Int firstWalkableCell = Grid.GetFirstWalkableCellDirection(CurrentCell, unstuckDirection, 20);
				escapePos = Grid.CellToWorld(firstWalkableCell);
				Teleport(escapePos);
			}

			// After teleporting, movement stops and the actor returns to its default state.
			IsMoving = false;
			CurrentDirection = Vector3.zero;

			_actor.BackToDefaultState();
		}
	}
}
