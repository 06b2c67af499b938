/*
 * Makes a character wander inside a rectangular zone. It idles for a random time around waitTime,
 * then picks a random point in the zone, faces it and walks there at moveSpeed before idling
 * again. The version chooses the animation clip and the sorting offset, and each frame sets z from
 * y. freezeIt forces the idle state and stops the idle countdown until it is released.
 */
using UnityEngine;

[SelectionBase]
public class character : MonoBehaviour {

	public static character _instance;

	[Header("Base Status")]
	public float moveSpeed;

	[Header("FSM")]
	private float stateTimer;

	public float waitTime;
	public float waitTimeOffset;

	private float targetWaitTime;

	[Header("Move Zone")]
	public Vector2 zoneCenter;
	public Vector2 zoneLength;

	[Header("Prefab")]

	private Vector2 targetPosition;

    private States state;
    public enum States{
		idle,
		move,
	}

	private int version;
	private bool freeze;

	private Animator ani;

	/// <summary>
	/// There is one offset per version from 0 to 6, indexed by version in Update.
	/// </summary>
	public Vector2[] offset = {new Vector2(0f, -0.173f), new Vector2(0.015f, -0.185f), new Vector2(0.139f, -0.134f),
		new Vector2(0.03f, -0.097f), new Vector2(0.03f, -0.075f), new Vector2(0.015f, -0.024f), new Vector2(0.015f, -0.156f)};

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube (zoneCenter, zoneLength);
		if (state == States.move) {
			Gizmos.DrawLine (targetPosition + new Vector2 (-0.1f, -0.1f), targetPosition + new Vector2 (0.1f, 0.1f));
			Gizmos.DrawLine (targetPosition + new Vector2 (-0.1f, 0.1f), targetPosition + new Vector2 (0.1f, -0.1f));
		}
	}

	void Awake ()
	{
		_instance = this;
		ani = GetComponent<Animator> ();
	}

	void Start () {
		Initialize ();
	}

	void Initialize() {
		// With waitTime 3 and waitTimeOffset 1, the first wait falls between 2 and 4 seconds.
		targetWaitTime = waitTime + Random.Range (-waitTimeOffset, waitTimeOffset);
	}
	//Update is called once per frame
	void Update () {
        switch (state) {
            case States.idle:
                UpdateIdle ();
                break;
            case States.move:
                UpdateMove ();
                break;
        }

		// sorting
		transform.position = new Vector3 (transform.position.x, transform.position.y, (transform.position.y - 0.441f - offset [version].y) / 10f);
	}

	public void ChangeState(States s)
    {
        stateTimer = 0f;
        state = s;
		// Clips must be named object name, state and a two-digit version, so an object named Hero
		// in the move state at version 3 plays Hero_move_03 from its first frame.
		ani.Play (name + "_" + s.ToString () + "_" + version.ToString ("00"), -1, 0f);
	}

	public void setVersion(int i) {
		version = i;
		// Replaying the current state switches the clip to the new version, and it also restarts
		// stateTimer.
		ChangeState (state);
	}

	void ChangeStateText(string text) {
		transform.GetChild (0).GetChild (0).GetComponent<TextMesh> ().text = text;
	}

    void UpdateIdle()
    {
		// Freezing only stops the idle countdown; freezeIt also forces idle, so no movement
		// continues.
		if (freeze)
			return;
        stateTimer += Time.deltaTime;
        if (stateTimer > targetWaitTime)
        {
			targetPosition = new Vector2 (zoneCenter.x + Random.Range (-zoneLength.x / 2, zoneLength.x / 2), zoneCenter.y + Random.Range (-zoneLength.y / 2, zoneLength.y / 2));
			// The sprite is flipped when the target lies to the right of the character.
			transform.GetComponent<SpriteRenderer> ().flipX = targetPosition.x > transform.position.x;
            ChangeState(States.move);
        }
    }

    void UpdateMove()
    {
		transform.position = Vector2.MoveTowards (transform.position, targetPosition, moveSpeed * Time.deltaTime);
		// The character is treated as arrived within 0.01 units, and then it draws a fresh random
		// wait.
		if (Vector2.Distance (transform.position, targetPosition) < 0.01f) {
			targetWaitTime = waitTime + Random.Range (-waitTimeOffset, waitTimeOffset);
			ChangeState (States.idle);
		}
    }

	public void freezeIt(bool b) {
		freeze = b;
		ChangeState (States.idle);
		transform.GetComponent<SpriteRenderer> ().flipX = false;
	}
}
