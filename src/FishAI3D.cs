/*
 * Drives a fish that always swims forward along its own heading while turning gradually toward a
 * target point. Targets come either from random screen points or from a click or touch. Each
 * target is accepted only after a random roll and only when it is far enough away. Update picks a
 * target while the fish is waiting, then UpdateTransform turns, moves and retargets it every
 * frame, with depth pinned to the value given through SetZ. Equality and hashing use FishID.
 */
using UnityEngine;

public class FishAI3D : MonoBehaviour
{
    private enum FishState
    {
        Waiting,
        Moving,
        Sleeping,
    }

    private enum Direction
    {
        Left,
        Right
    }

    /// <summary>
    /// Extra Euler offset multiplied onto every heading computed in UpdateDirectionToTarget.
    /// </summary>
    public Vector3 eulaRotation = Vector3.zero;
    public float maxSpeed = 5f;
    public float minSpeed = 2f;
    public float rotateSpeed = 2f;
    public float minMoveDistance = 2f;
    public float minTimeForInput = 2f;
    public float chanceToMoveFactor = 0.6f;
    public bool allowRotate = true;

    /// <summary>
    /// State is assigned only here and in SetMoveTarget, which sets Moving, so the Waiting branch
    /// in Update runs only until the first target is accepted.
    /// </summary>
    private FishState state = FishState.Waiting;
    /// <summary>
    /// Starts at zero, so the fish stays put until a target is accepted.
    /// </summary>
    private float moveSpeed;

    private Vector3 worldMoveTarget = Vector3.zero;
    private Vector3 screenMoveTarget = Vector3.zero;
    private Quaternion directionTarget = Quaternion.identity;
    private Direction currentDirection = Direction.Right;
    /// <summary>
    /// Depth that every position is pinned to; FishPooler sets it through SetZ at spawn.
    /// </summary>
    private float startZ = 20f;
    /// <summary>
    /// Smoothed heading stepped toward directionTarget; movement follows this value, not the
    /// transform's rotation.
    /// </summary>
    private Quaternion rotation = Quaternion.identity;
    /// <summary>
    /// Seconds since the last accepted input; input is ignored until this passes minTimeForInput.
    /// </summary>
    private float minInputTimer = 0f;

    public int FishID;

    // Use this for initialization
    void Start()
    {
    }

    public void SetZ(float z)
    {
        startZ = z;
    }

    // Update is called once per frame
    void Update()
    {
        // check to see if fish are waiting to move, and set it a new position if so.
        if (state == FishState.Waiting)
        {
            SetRandomMoveTarget();
        }

        // update the transform (position and rotation)
        UpdateTransform();

        // check to see if the user touch the screen / clicked => we then cause
        // the fish to swim towards that new position.
        int touchCount = Input.touchCount;

        minInputTimer += Time.deltaTime;
        // A click takes precedence: touches are read only when no click began this frame. Click
        // targets use double speed and the default 0.5 chance.
        if (Input.GetButtonDown("Fire1"))
        {
            if (minInputTimer > minTimeForInput)
            {
                minInputTimer = 0f;
                SetMoveTarget(Input.mousePosition, 2f);
            }
        }
        else if (touchCount > 0 && minInputTimer > minTimeForInput)
        {
            // The timer resets even when every roll below fails. Each touch rolls 1/touchCount ×
            // chanceToMoveFactor, e.g. two touches give 0.3 each, and a later accepted touch
            // overwrites an earlier one.
            minInputTimer = 0f;
            for (var i = 0; i < touchCount; ++i)
            {
                var touch = Input.GetTouch(i);
                SetMoveTarget(touch.position, 2f, (1f/touchCount) * chanceToMoveFactor);
            }
        }
    }

    private void UpdateTransform()
    {
        UpdateDirectionToTarget();

        if (transform.rotation.GetHashCode() != directionTarget.GetHashCode())
        {
            // RotateTowards turns at most rotateSpeed degrees per second, so with the default 2 a
            // 90-degree turn takes 45 seconds.
            rotation = Quaternion.RotateTowards(rotation, directionTarget, rotateSpeed * Time.deltaTime);
            transform.rotation = rotation;

            if (!allowRotate)
            {
                // Keeps only the yaw on the transform; the rotation field still holds the full
                // heading, so movement keeps its tilt.
                transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
            }
        }

        // get forward transform
        Vector3 forward = rotation * Vector3.right;

        // The model's forward axis is +X of the heading; z is then forced back to startZ so the
        // fish stays on its layer.
        var newPosition = transform.position + forward * moveSpeed * Time.deltaTime;
        transform.position = new Vector3(newPosition.x, newPosition.y, startZ);

        var screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
        var positionToCompare = screenMoveTarget;

        // Retargets when within 0.5 units (squared distance 0.25) or when the stored screen target
        // lies outside the screen rectangle.
        if ((Vector3.SqrMagnitude(transform.position - worldMoveTarget) < 0.25f) ||
            !screenRect.Contains(new Vector2(positionToCompare.x, positionToCompare.y)))
        {
            SetRandomMoveTarget();
        }
    }

    private void SetRandomMoveTarget()
    {
        var newX = UnityEngine.Random.value * Screen.width;
        var newY = UnityEngine.Random.value * Screen.height;

        SetMoveTarget(new Vector3(newX, newY, 0f));
    }

    private void SetMoveTarget(Vector3 screenTarget, float speedMultiplier = 1f, float chanceOfMove = 0.5f)
    {
        // The roll comes first; a failed roll leaves target, speed and state unchanged.
        if (UnityEngine.Random.value <= chanceOfMove)
        {
            screenMoveTarget = screenTarget;
            worldMoveTarget = Camera.main.ScreenToWorldPoint(screenTarget);
            worldMoveTarget.z = startZ;

            // A too-close target is rejected only after the target fields are overwritten, so the
            // fish steers toward it but keeps its old speed and state.
            if (Vector3.Distance(transform.position, worldMoveTarget) < minMoveDistance)
            {
                return;
            }

            moveSpeed = UnityEngine.Random.value * (maxSpeed - minSpeed) + minSpeed;
            // E.g. a roll of 0.5 with the defaults gives 3.5, doubled to 7 for a click.
            moveSpeed = moveSpeed * speedMultiplier;
            state = FishState.Moving;

            UpdateDirectionToTarget();
        }
    }

    /// <summary>
    /// Two fish are equal when their FishIDs match; GetHashCode hashes the same field so the two
    /// agree.
    /// </summary>
    public override bool Equals(object o)
    {
        FishAI3D fish = (FishAI3D)o;
        return this.FishID == fish.FishID;
    }

    public override int GetHashCode()
    {
        return FishID.GetHashCode();
    }

    private void UpdateDirectionToTarget()
    {
        var direction = worldMoveTarget - transform.position;
        // Left or right is decided by the sign of the x offset; the fold below keeps the tilt
        // within (-90, 90) so the left case can be mirrored about Y.
        currentDirection = direction.x < 0 ? Direction.Left : Direction.Right;

        // direction to target
        var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        // flip direction as fish is pointing left not right
        if (angle <= -90)
        {
            angle = angle + 180;
        }
        else if (angle >= 90)
        {
            angle = angle - 180;
        }

        directionTarget = Quaternion.AngleAxis(currentDirection == Direction.Left ? -angle : angle, Vector3.forward);
        directionTarget = currentDirection == Direction.Left ? Quaternion.AngleAxis(180f, Vector3.up) * directionTarget : directionTarget;

        // The offset is multiplied on the right, so it applies in the fish's local frame after the
        // heading.
        directionTarget = directionTarget * Quaternion.Euler(eulaRotation);
    }
}
