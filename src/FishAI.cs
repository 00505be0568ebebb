/*
 * Moves a fish between random points on the screen in a two-state loop. While waiting, Update
 * picks a random screen point, turns it into a world target at the fish's own depth, picks a speed
 * and turns the fish toward the target at once. While moving, it steps toward that target each
 * frame. Once close enough, it goes back to waiting, so the next frame picks a new target.
 */
using UnityEngine;

public class FishAI : MonoBehaviour
{
    private enum FishState
    {
        Waiting,
        Moving,
        Sleeping,
    }

    public float maxSpeed = 5f;
    public float minSpeed = 2f;
    public float rotateSpeed = 2f;

    private FishState state = FishState.Waiting;
    private float moveSpeed;
    private Vector3 moveTarget = Vector3.zero;
    private Quaternion directionTarget = Quaternion.identity;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
    {
	    switch (state)
        {
            case FishState.Waiting:

                // select new position to move to
                var newX = UnityEngine.Random.value * Screen.width;
                var newY = UnityEngine.Random.value * Screen.height;

                moveTarget = Camera.main.ScreenToWorldPoint(new Vector3(newX, newY, 0f));
                moveTarget.z = transform.position.z;
                // Random.value lies in [0, 1], so the speed lies in [minSpeed, maxSpeed]; with the
                // defaults a roll of 0.5 gives 3.5.
                moveSpeed = UnityEngine.Random.value * (maxSpeed - minSpeed) + minSpeed;

                state = FishState.Moving;
                

                var direction = moveTarget - transform.position;

                // get rotation
                float rollRotation = 0f;    // left/right
                bool left = direction.x < 0 ? true : false;
                transform.rotation = Quaternion.Euler(rollRotation, left ? 180f : 0f, 0f);

                // direction to target
                var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

                // flip direction as fish is pointing left not right
                if (angle <= -90)
                {
                    // Atan2 gives an angle in (-180, 180]; folding by 180 keeps the tilt within
                    // (-90, 90), e.g. a target up and to the left at 135 becomes -45.
                    angle = angle + 180;
                }
                else if (angle >= 90)
                {
                    angle = angle - 180;
                }

                // For a left-facing target the tilt is negated and the result is turned 180 about
                // Y, so 135 folds to -45, is negated to 45, and the fish is flipped to face left.
                directionTarget = Quaternion.AngleAxis(left ? -angle : angle, Vector3.forward);
                transform.rotation = left ? Quaternion.AngleAxis(180f, Vector3.up) * directionTarget : directionTarget;
                break;
            case FishState.Moving:

                // update transform position
                transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);

                // MoveTowards never overshoots, so the fish always gets within 0.4 units and
                // returns to Waiting.
                if (Vector3.Distance(transform.position, moveTarget) < 0.4f)
                {
                    state = FishState.Waiting;
                }

                break;
        }
    }
}
