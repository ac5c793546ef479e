/*
 * Drives a robot top. During the Game state a countdown (navWait) runs, and when it expires the
 * NavMeshAgent is enabled and sent toward a random live player or a random point, then the
 * countdown restarts. Hitting another top turns the agent off and applies explosion pushes, which
 * hands movement back to physics until the next retarget. Leaving the wall trigger counts as
 * elimination: the robot leaves playerList, its last hitter is credited, and every robot is forced
 * to retarget.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PlayerAutoMove : Player
{
    private GameObject targetGO;
    public NavMeshAgent nav;
    private bool targetIsGO;
    /// <summary>
    /// First value is the delay before the robot starts navigating. After that it is the number of
    /// seconds until the next retarget, and 0 forces a retarget on the next frame.
    /// </summary>
    public float navWait = 3f;
    
    public override void Start()
    {
        base.Start();
        // The agent starts off and is enabled only when navWait first runs out, so until then the
        // rigidbody alone moves the robot.
        nav.enabled = false;

    }


    private void Update()
    {
        if (Singleton<GameManager>.Instance.gameState == GameState.Game && !isDie)
        {
            navWait -= Time.deltaTime;
            if (navWait <= 0)
            {
                rigid.isKinematic = true;
                rigid.isKinematic = false;
                nav.enabled = true;
                // One random number covers both lists. For example, 4 players and 3 points give
                // Random.Range(0, 7), which returns 0–6: 0–3 pick a player and 4–6 map to points
                // 0–2. playerList can include this robot itself, which the retarget check below
                // catches.
                int index = Random.Range(0, Singleton<PlayerManager>.Instance.playerList.Count + Singleton<PlayerManager>.Instance.randomPos.Count);
                if (index < Singleton<PlayerManager>.Instance.playerList.Count)
                {
                    targetGO = Singleton<PlayerManager>.Instance.playerList[index];
                    targetIsGO = true;
                    nav.destination = targetGO.transform.position;

                }
                else
                {
                    // Shifts the index into randomPos and clamps it to a valid position.
                    index = Mathf.Clamp(index - Singleton<PlayerManager>.Instance.playerList.Count, 0, Singleton<PlayerManager>.Instance.randomPos.Count - 1);
                    nav.destination = Singleton<PlayerManager>.Instance.randomPos[index].position;
                    targetIsGO = false;
                }

                // Short random pause of 0.2–1 s before the next retarget.
                navWait = Random.Range(0.2f, 1f);
            }

            // Retarget at once when the destination is reached, or the chased top is gone or is this
            // robot itself.
            if (nav.enabled && (nav.remainingDistance <= 0.1f || targetIsGO && (targetGO == null || targetGO == this.gameObject)))
            {

                // Zeroing the countdown makes the next frame pick a new target.
                navWait = 0;
            }

        }

    }



    /// <summary>
    /// The hit effect plays on every top-on-top contact. The pushes happen only while the agent is
    /// on, and the agent is switched off here, so one navigation run gives at most one pair of
    /// pushes. The other top becomes collisionGO, the one credited if this robot is knocked out.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals(Const.HumanTag) || collision.gameObject.tag.Equals(Const.RobotTag))
        {
            ShowCollisionEffect(collision.contacts[0].point, Singleton<PlayerManager>.Instance.collisionEffect);
            if (nav.enabled)
            {
                nav.enabled = false;
                Vector3 pos = collision.contacts[0].point;
                // Pushes the other top away from the contact point with enermyForce, and this
                // robot back with selfForce, both with a 0.1 radius.
                collision.gameObject.GetComponent<Rigidbody>().AddExplosionForce(Singleton<PlayerManager>.Instance.enermyForce, pos, 0.1f);
                rigid.AddExplosionForce(Singleton<PlayerManager>.Instance.selfForce, pos, 0.1f);

                collisionGO = collision.gameObject;
            }
            navWait = Random.Range(0.2f, 1f);

        }
        // On touching the ground the Rigidbody and Collider are removed, ending physics and
        // further collisions for this robot.
        if (collision.gameObject.tag.Equals(Const.GroundTag))
        {
            Destroy(transform.GetComponent<Rigidbody>());
            Destroy(transform.GetComponent<Collider>());

        }

    }

    /// <summary>
    /// Leaving the wall trigger eliminates the robot. The game ends when one entry is left in
    /// playerList and the human is not dead.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.Equals(Singleton<PlayerManager>.Instance.wall))
        {
            Singleton<PlayerManager>.Instance.playerList.Remove(this.gameObject);
            Singleton<UIEvent>.Instance.UpdateKillNum();
            transform.GetComponentInChildren<Animator>().enabled = false;
            if (collisionGO != null)
            {
                // Only the last top this robot hit scores. A robot that was never hit gives no one
                // points.
                Singleton<PlayerManager>.Instance.AddScore(collisionGO.GetComponent<Player>(), this);
            }
            if (Singleton<PlayerManager>.Instance.playerList.Count == 1 && !Singleton<PlayerManager>.Instance.human.GetComponent<Player>().isDie)
            {
                Singleton<GameManager>.Instance.GameOver();
            }
            nav.enabled = false;
            isDie = true;
            // Every robot's countdown is zeroed, so all of them retarget and stop chasing this
            // one.
            Singleton<PlayerManager>.Instance.ClearTarget();
        }
    }

}
