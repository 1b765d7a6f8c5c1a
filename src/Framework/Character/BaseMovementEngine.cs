using UnityEngine;
using Framework.PathFinding;
using TelraNor.Util;
using System;

namespace Framework.Character {
    public abstract class BaseMovementEngine : MonoBehaviour {
        [SerializeField]
        private AgentLayer _agentLayer;
        [SerializeField]
        private LayerMask _obstacleMask;
        [SerializeField]
        private float _speed;
        [SerializeField]
        private bool _blockMovement;
        [SerializeField]
        private Bound2D _movementBound;

        [SerializeField, Range(0, 100)]
        private float _syncGraphicDirSpeed = 50f;
        [SerializeField]
        private bool _usingUnstuck = true;
        [SerializeField, Range(0, 5)]
        private float _checkingStuckPeriod = .2f;
        [SerializeField]
        private bool _usingObstacleDetection = true;

        /// <summary>
        /// The Awake method overwrites this value using the graphic's rotation.
        /// </summary>
        private float _directionSign = -1;
        private bool _usingMovementBound = true;
        private bool _isMoving;
        private Transform _trans;
        private Vector3 _currentDirection;
        private float _stuckTimer;
        private Collider2D _collider;

        #region Properties

        public AgentLayer AgentLayer => _agentLayer;
        public Transform CachedTransform => _trans;

        /// <summary>
        /// Holds the child named "Graphic". Awake dereferences it right away, so the prefab must
        /// contain that child.
        /// </summary>
        public Transform GraphicTransform { get; private set; }

        /// <summary>
        /// This value will be either -1 or 1 representing the direction
        /// of the graphic right or left of this character.
        /// </summary>
        public float DirectionSign => _directionSign;

        public Vector3 FacingDirection => (Vector3.right * DirectionSign);

        public float Speed { get => _speed; set => _speed = value; }

        public bool BlockMovement { get => _blockMovement; set => _blockMovement = value; }
        public Bound2D MovementBound { get => _movementBound; set => _movementBound = value; }

        public GridContainer Grid { get; private set; }
        public LayerMask ObstacleMask => _obstacleMask;

        public bool UsingMovementBound { get => _usingMovementBound; set => _usingMovementBound = value; }
        public bool UsingUnstuck { get => _usingUnstuck; set => _usingUnstuck = value; }
        public bool UsingObstacleDetection { get => _usingObstacleDetection; set => _usingObstacleDetection = value; }

        public Vector3 CurrentDirection { get => _currentDirection; protected set => _currentDirection = value; }

        /// <summary>
        /// Stopping resets CurrentDirection to the facing direction, so the obstacle check ahead
        /// looks where the sprite faces.
        /// </summary>
        public bool IsMoving {
            get => _isMoving; 
            set {
                _isMoving = value;
                if (!_isMoving)
                    CurrentDirection = FacingDirection;
            }
        }

        public Vector3Int CurrentCell {
            get {
                if (Grid == null)
                    return Vector3Int.zero;

                return Grid.WorldToCell(CachedTransform.position);
            }
        }
        public Vector3 CurrentCellCenter {
            get {
                // Without a grid this returns the world origin, so a caller cannot tell it apart
                // from a real cell at zero.
                if (Grid == null)
                    return (Vector3Int)Vector3Int.zero;

                return Grid.CellToWorld(Grid.WorldToCell(CachedTransform.position));
            }
        }

        /// <summary>
        /// These checks are exact only within float tolerance. They hold mainly after a Bound clamp
        /// has snapped the position onto the edge.
        /// </summary>
        public bool ReachBoundLeft => Mathf.Approximately(_trans.position.x, _movementBound.XLow);
        public bool ReachBoundRight => Mathf.Approximately(_trans.position.x, _movementBound.XHigh);
        public bool ReachBoundTop => Mathf.Approximately(_trans.position.y, _movementBound.YHigh);
        public bool ReachBoundBottom => Mathf.Approximately(_trans.position.y, _movementBound.YLow);
        public bool ReachBound => ReachBoundBottom || ReachBoundLeft || ReachBoundRight || ReachBoundTop;

        #endregion

        #region System Function

        protected virtual void Awake() {
            Grid = GridManager.Instance.GetGrid(_agentLayer);
            _trans = transform;
            GraphicTransform = _trans.Find("Graphic");
            _collider = GetComponent<Collider2D>();

            // A Y rotation above zero, such as 180, means the graphic faces right. This matches the
            // way SyncGraphicDirection rotates it.
            if (GraphicTransform.localRotation.eulerAngles.y > 0)
                _directionSign = 1;
            else
                _directionSign = -1;
        }

        protected virtual void Start() {
        }
        #endregion

        public void Teleport(Vector3 pos) => _trans.position = pos;

        #region Graphic Related

        public void SyncGraphicDirection(Vector3 dir) {
            // Directions with an x part under 0.05 keep the current facing, so moving nearly
            // straight up or down does not flicker the sprite.
            if (Mathf.Abs(dir.x) >= 0.05f) {
                _directionSign = (dir.x < 0f) ? -1f : 1f;
                // At a rotation of 0 the sprite faces left, and at 180 it faces right.
                GraphicTransform.localRotation = Quaternion.Euler(0, (_directionSign < 0f) ? 0f : 180f, 0);
            }
        }

        public void FlipGraphicDirection() {
            _directionSign *= -1;
            GraphicTransform.localRotation = Quaternion.Euler(0, (_directionSign < 0f) ? 0f : 180f, 0);
        }

        public void LookAt(Vector3 position) {
            // When the x positions are equal, both the facing and the rotation stay unchanged.
            if (position.x > _trans.position.x) {
                GraphicTransform.localRotation = Quaternion.Euler(0, 180, 0);
                _directionSign = 1;
            } else if (position.x < _trans.position.x) {
                GraphicTransform.localRotation = Quaternion.identity;
                _directionSign = -1;
            }
        }

        #endregion
        #region Bound Related

        public Vector3 Bound(Vector3 position) {
            if (UsingMovementBound) {
                position.x = Mathf.Clamp(position.x, _movementBound.XLow, _movementBound.XHigh);
                position.y = Mathf.Clamp(position.y, _movementBound.YLow, _movementBound.YHigh);
            }

            return position;
        }

        /// <summary>
        /// This overload and the Bound2D overload are no-ops while UsingMovementBound is false.
        /// </summary>
        public void Bound() {
            if (UsingMovementBound) {
                var pos = _trans.position;
                pos.x = Mathf.Clamp(pos.x, _movementBound.XLow, _movementBound.XHigh);
                pos.y = Mathf.Clamp(pos.y, _movementBound.YLow, _movementBound.YHigh);
                _trans.position = pos;
            }
        }

        public void Bound(Bound2D bounds) {
            if (UsingMovementBound) {
                var pos = _trans.position;
                pos.x = Mathf.Clamp(pos.x, bounds.XLow, bounds.XHigh);
                pos.y = Mathf.Clamp(pos.y, bounds.YLow, bounds.YHigh);
                _trans.position = pos;
            }
        }

        #endregion

        #region Movement

        /// <summary>
        /// Ignore all movement detection method, Force moving toward position
        /// and update all state of position of IMovable
        ///
        /// <b>Should not move a static object!</b>
        /// </summary>
        /// <param name="position"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        public int ForceMoveTweening(Vector3 position, float duration, Action onComplete = null, bool checkingObstacle = true, bool syncGraphicDirection = true, LeanTweenType easeType = LeanTweenType.linear) {
            // The obstacle check runs only for static objects. Dynamic objects skip it even when
            // checkingObstacle is true.
            if (this.gameObject.isStatic && checkingObstacle && !CheckingPositionAvailable(position))
                return -1;

            if (!IsMoving)
                IsMoving = true;

            // When the target equals the current position this normalizes a zero vector, and the
            // facing is left as it is.
            CurrentDirection = Vector3.Normalize(position - CachedTransform.position);
            if (syncGraphicDirection) {
                SyncGraphicDirection(CurrentDirection);
            }

            // Clamping on every tween update keeps the path inside the movement bound, even if the
            // target lies outside it.
            int tweenID = LeanTween.move(this.gameObject, position, duration).setOnComplete(onComplete).setOnUpdate((float delta) => {
                Bound();
            }).setEase(easeType).id;

            // Returns a LeanTween id the caller can use to cancel the tween, or -1 if the move was
            // refused.
            return tweenID;
        }

        /// <summary>
        /// Moving toward the position with current state of units
        /// And update all information of IMovable after moving
        ///
        /// <b>Only works on dynamic object</b>
        /// </summary>
        /// <param name="position"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        public int MoveTweening(Vector3 position, float duration, Action onComplete = null) {
            if (this.gameObject.isStatic || BlockMovement) {
                return -1;
            }

            if (!CheckingPositionAvailable(position)) {
                return -1;
            }

            if (!IsMoving)
                IsMoving = true;

            CurrentDirection = Vector3.Normalize(position - CachedTransform.position);
            SyncGraphicDirection(CurrentDirection);
            // This tween has no per-frame bounding, so the position stays within bounds only
            // because the target was checked first.
            int tweenID = LeanTween.move(this.gameObject, position, duration).setOnComplete(onComplete).id;
            return tweenID;
        }

        /// <summary>
        /// Moving toward the localPosition with current state of units
        /// And update all information of IMovable after moving
        ///
        /// <b>Only works on dynamic object</b>
        /// </summary>
        /// <param name="localPosition"></param>
        /// <param name="duration"></param>
        /// <param name="onComplete"></param>
        public int MoveTweeningLocal(Vector3 localPosition, float duration, Action<GameObject> onComplete = null) {
            if (this.gameObject.isStatic || BlockMovement) {
                return -1;
            }

            if (!IsMoving)
                IsMoving = true;

            // The direction is taken in local space, but SyncGraphicDirection reads only its x
            // sign.
            CurrentDirection = Vector3.Normalize(localPosition - CachedTransform.localPosition);
            SyncGraphicDirection(CurrentDirection);

            int tweenID = LeanTween.moveLocal(this.gameObject, localPosition, duration)
                .setOnComplete(() => onComplete?.Invoke(this.gameObject)).id;
            return tweenID;
        }
        #endregion
        #region Movement Validation

        public bool CheckingPositionAvailable(Vector3 position) {
            // The target must be both on a free grid cell and inside the movement bound.
            return GridManager.Instance.IsCellAvailableAt(AgentLayer, position) && MovementBound.Contains(position);
        }

        public bool CheckingObstacleAhead() {
            if (Grid == null) {
                return false;
            }

            // Looks at the neighbouring cell in the current direction. Without a grid it reports a
            // clear path.
            return !Grid.IsCellAvailable(Grid.GetNeighbourDirection(_trans.position, _currentDirection));
        }

        /// <summary>
        /// Are transform is currently on unavailable cell?
        /// </summary>
        /// <returns>If it is return, otherwise false</returns>
        public bool IsOnBlockedCell() {
            if (Grid == null) {
                return false;
            }

            return !Grid.IsCellAvailable(Grid.WorldToCell(_trans.position));
        }
        #endregion

        #region Public Movement method

        /// <summary>
        /// Make this character goes to the position
        /// </summary>
        /// <param name="position">The point in world space</param>
        /// <returns>True if we can move to position otherwise false</returns>
        public bool MoveTo(Vector3 position) {
            return MoveTo(position, Speed);
        }

        /// <summary>
        /// Make character goes toward this direction with the default speed
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public bool MoveDirection(Vector3 direction) {
            return MoveDirection(direction, Speed);
        }

        /// <summary>
        /// Make this character goes to the position with speed
        /// </summary>
        /// <param name="position">The point in world space</param>
        /// <returns>True if we can move to position otherwise false</returns>
        public abstract bool MoveTo(Vector3 position, float speed);

        /// <summary>
        /// Make character goes toward this direction with speed
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public abstract bool MoveDirection(Vector3 direction, float speed);

        #endregion

        #region Unstuck
        /// <summary>
        /// Checking whether this character is stuck
        /// </summary>
        /// <returns></returns>
        public abstract bool IsStuck();

        public abstract void Unstuck();

        /// <summary>
        /// This must be called every frame by the owner. It runs the stuck check only once per
        /// _checkingStuckPeriod seconds, for example five times a second at 0.2.
        /// </summary>
        public virtual void Tick() {
            if (UsingUnstuck) {
                _stuckTimer += Time.deltaTime;
                if (_stuckTimer >= _checkingStuckPeriod) {
                    _stuckTimer = 0;
                    if (IsStuck()) {
                        Unstuck();
                    }
                }
            }
        }

        #endregion

        #region Other Util method

        /// <summary>
        /// Only the blocking flag and the speed are copied. Bounds, masks and the flags are not.
        /// </summary>
        public virtual void CopyState(BaseMovementEngine movementEngine) {
            _blockMovement = movementEngine.BlockMovement;
            _speed = movementEngine.Speed;
        }

        #endregion
    }
}
