/*
 * Moves a creature around a rectangular zone with a two-state idle/move machine, mirroring the
 * state as an integer into its Animator. It stays frozen until showOut(true) places it at x=±1.5
 * and sends it to a random point in the zone. When idle, it waits a random time, then picks a new
 * point. Once existTime has passed, it walks back out to x=±1.5 and, on arriving, asks GameManager
 * to hide it. showOut(false) freezes it and parks it far off at (-100,-100).
 */
using UnityEngine;
using System;

public class monster : MonoBehaviour {
    [Header("Base Status")]
    public float moveSpeed;
    public bool faceRight;
    [Header("FSM")]
    private float stateTimer;
    public float waitTime;
    /// <summary>
    /// Each wait is waitTime plus a random offset in ±waitTimeOffset; with 3 and 1 it lies between
    /// 2 and 4 seconds.
    /// </summary>
    public float waitTimeOffset;
    private float targetWaitTime;
    [Header("Move Zone")]
    public Vector2 zoneCenter;
    public Vector2 zoneLength;
    enum States {idle, move};
    private States state;
    private Vector2 targetPosition;
    public float existTime;
    private float existTimer;
    private bool hideMe;
    public bool panelOpened = false;
	private Animator ani;
    /// <summary>
    /// Starts frozen, so Update does nothing until showOut(true) is called.
    /// </summary>
    private bool freeze = true;
    private void Awake() {
		// The Animator and SpriteRenderer both sit on the first child, not on this object.
		ani = transform.GetChild(0).GetComponent<Animator> ();
	}
    void Start () {
        Initialize();
	}

    void Initialize() {
        // state is still idle here, so this resets the timer and sends 0 to the Animator.
        ChangeState(state);
        targetWaitTime = waitTime + UnityEngine.Random.Range(-waitTimeOffset, waitTimeOffset);
        targetPosition = new Vector2(
            zoneCenter.x + UnityEngine.Random.Range(-zoneLength.x / 2f, zoneLength.x / 2f),
            zoneCenter.y + UnityEngine.Random.Range(-zoneLength.y / 2f, zoneLength.y / 2f));
        flipX();
    }

    void flipX() {
        if (faceRight) {
            // Example with faceRight set: at x=0 with a target at x=-1, the sprite is flipped to
            // face left.
            this.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = targetPosition.x < transform.position.x;
        }
        else {
            this.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = targetPosition.x > transform.position.x;
        }        
    }
	
	void Update () {
        if (freeze) {
            return;
        }
	    switch(state) {
            case States.idle:
                UpdateIdle();
                break;
            case States.move:
                UpdateMove();
                break;
        }
        // The lifetime clock pauses while panelOpened is set; the idle wait timer keeps running.
        if (!panelOpened) {
            existTimer += Time.deltaTime;
        }
        // z is kept at y/10, so the depth value follows vertical position.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y / 10f);
    }

    void ChangeState(States s) {
        stateTimer = 0;
        state = s;
        ani.SetInteger("state", (int)state);
    }

    void UpdateIdle() {
        // hideMe is set only by the exit walk, so reaching idle after it hands the hiding to
        // GameManager.
        if (hideMe) {
            GameManager._instance.hideMonster(true);
            return;
        }

        stateTimer += Time.deltaTime;

        // Checked before the wait, so an expired lifetime always sends it out instead of to a new
        // point.
        if(existTimer > existTime) {
            getOut();
            hideMe = true;
            return;
        }
        if (stateTimer > targetWaitTime) {
            targetPosition = new Vector2(
            zoneCenter.x + UnityEngine.Random.Range(-zoneLength.x / 2f, zoneLength.x / 2f),
            zoneCenter.y + UnityEngine.Random.Range(-zoneLength.y / 2f, zoneLength.y / 2f));
            flipX();
            ChangeState(States.move);
            return;
        }
    }

    void getOut() {
        float x = 1.5f;
        // Left or right exit with even odds, at a random height inside the zone.
        if (UnityEngine.Random.value >= 0.5f) {
            x *= -1;
        }
        targetPosition = new Vector3(x, zoneCenter.y + UnityEngine.Random.Range(-zoneLength.y / 2f, zoneLength.y / 2f));
        flipX();
        ChangeState(States.move);
    }

    void UpdateMove() {
        transform.position = Vector2.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
        // Arrival counts within 0.01 units, and a fresh random wait is drawn for the next idle.
        if(Vector2.Distance(transform.position, targetPosition) < 0.01f) {
            targetWaitTime = waitTime + UnityEngine.Random.Range(-waitTimeOffset, waitTimeOffset);
            ChangeState(States.idle);
            return;
        }
    }

    public void showOut(bool show) {
        freeze = !show;
        if (show) {
            hideMe = false;
            existTimer = 0;
            float x = 1.5f;
            if (UnityEngine.Random.value >= 0.5f) {
                x *= -1;
            }
            // Enters from the same x=±1.5 edges that getOut leaves by, with the lifetime reset.
            transform.position = new Vector3(x, zoneCenter.y + UnityEngine.Random.Range(-zoneLength.y / 2f, zoneLength.y / 2f));
            ChangeState(States.move);
            targetPosition = new Vector2(
            zoneCenter.x + UnityEngine.Random.Range(-zoneLength.x / 2f, zoneLength.x / 2f),
            zoneCenter.y + UnityEngine.Random.Range(-zoneLength.y / 2f, zoneLength.y / 2f));
            flipX();
        } else {
            ChangeState(States.idle);
            transform.position = new Vector2(-100, -100);
        }
    }
}
