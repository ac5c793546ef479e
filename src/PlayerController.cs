/*
 * Controls the human top from mouse or touch drags. While the button is held, the normalized drag
 * vector from the press point sets the rigidbody velocity. Off the ring a downward component is
 * added. Hitting another top starts a 0.4 s lockout tracked by a counter so overlapping hits
 * extend it. Touching the ground ends the game, and leaving the wall while off the ring stops all
 * further input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PlayerController : Player
{
    private bool _isTouch = false;
    private Vector3 touchStartPos;
    private Vector3 currentPos;
    private Vector3 offsetPos;
    public float moveSpeed = 5f;


  
    private Vector3 InitPos;

    public GameObject crown;
    public GameObject jumpTrigger;

    /// <summary>
    /// Set in Awake; if several controllers exist, the last one to wake is kept.
    /// </summary>
    public static PlayerController Instance;

    /// <summary>
    /// Once true, Update returns at its first check, so input stays off for the rest of the scene.
    /// </summary>
    bool isExitWall = false;

    bool canJump;

    /// <summary>
    /// isWaitTime blocks drag input. waitCount counts running ControlWait coroutines, so the block
    /// lifts only when the last one ends.
    /// </summary>
    bool isWaitTime = false;

    int waitCount;




    public void Awake()
    {
        Instance = this;
    }


    public override void Start()
    {
        base.Start();

        InitPos = transform.position;
        // Builds the saved spinner; GetInt returns 0 when no spinner index was stored.
        Singleton<PlayerManager>.Instance.SetSpinner(transform, PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));
      
    }

    private void Update()
    {
        if (isExitWall || Singleton<GameManager>.Instance.gameState != GameState.Game)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Direction is measured from the press point, not from the last frame, so holding a
            // drag still keeps the top moving that way.
            touchStartPos = Input.mousePosition;
            rigid.isKinematic = true;
            rigid.isKinematic = false;
            _isTouch = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _isTouch = false;
        }
        if (_isTouch && !isWaitTime)
        {
            currentPos = Input.mousePosition;
            offsetPos = currentPos - touchStartPos;
            // Offsets under 0.2 screen pixels are ignored.
            if (offsetPos.magnitude > 0.2f)
            {
                // After normalizing, the speed depends only on moveSpeed. Screen y maps to world
                // z. With moveSpeed 5, dragging right gives (5, 0, 0) on the ring and (5, −5, 0)
                // off it.
                offsetPos = Vector3.Normalize(offsetPos);
                if (isOnRing)
                {
                    rigid.velocity = new Vector3(offsetPos.x, 0, offsetPos.y) * moveSpeed;
                }
                else
                {
                    rigid.velocity = new Vector3(offsetPos.x, -1, offsetPos.y) * moveSpeed;
                }

            }
        }
    }



    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals(Const.HumanTag) || collision.gameObject.tag.Equals(Const.RobotTag))
        {
            // StartCoroutine runs ControlWait up to its first yield at once, so velocity is zeroed
            // before the recoil force below is added.
            StartCoroutine(ControlWait());

            Vector3 pos = collision.contacts[0].point;
            rigid.AddExplosionForce(Singleton<PlayerManager>.Instance.selfForce, pos, 0.1f);

            collisionGO = collision.gameObject;

            UnityToiOS.TouchShake();
        }
        // Touching the ground eliminates the human: it leaves playerList, is marked dead, the
        // robots retarget and the game ends.
        if (collision.gameObject.tag.Equals(Const.GroundTag))
        {

            Singleton<PlayerManager>.Instance.playerList.Remove(this.gameObject);
            transform.GetComponentInChildren<Animator>().enabled = false;
            isDie = true;
            Singleton<PlayerManager>.Instance.ClearTarget();
            Singleton<GameManager>.Instance.GameOver();


        }
        if (collision.gameObject.tag.Equals(Const.RingTag))
        {
            isOnRing = true;
        }

    }

    /// <summary>
    /// The crown is parented to the spinner model (the Animator child) so it moves with it. A later
    /// SetSpinner destroys that model, and the crown with it.
    /// </summary>
    public void ShowCrown() {
        crown.SetActive(true);
        crown.transform.SetParent(transform.GetComponentInChildren<Animator>().transform);
    }

    void OnCollisionExit(Collision collision)
    {


        if (collision.gameObject.tag.Equals(Const.RingTag))
        {
            isOnRing = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.Equals(jumpTrigger))
        {
            canJump = false;
        }
    }

    /// <summary>
    /// Leaving the wall while off the ring locks input through isExitWall.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.Equals(Singleton<PlayerManager>.Instance.wall) && !isOnRing)
        {

            isExitWall = true;
        }
    }

    IEnumerator ControlWait() {

        isWaitTime = true;
        waitCount++;
        rigid.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.4f);
        // Example: two hits 0.2 s apart raise the count to 2. The first coroutine ends at 1 and
        // the block stays; the second brings it to 0 and releases control.
        if (--waitCount == 0)
            isWaitTime = false;
    }

}
