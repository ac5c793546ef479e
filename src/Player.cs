/*
 * Base class for every top, human or robot. Start caches the Rigidbody and the starting scale and
 * mass, which PlayerManager.AddScore uses as the baseline when it grows a player by score. The
 * score, kill count, last top hit (collisionGO) and death flag are public state shared by the
 * subclasses and PlayerManager. Subclasses that override Start must call base.Start or that cache
 * stays empty.
 */
using UnityEngine;

public abstract class Player : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, so a fresh top is worth 1 point to whoever knocks it out.
    /// </summary>
    [HideInInspector]
    public int score = 1;
    [HideInInspector]
    public GameObject collisionGO;
    [HideInInspector]
    public Rigidbody rigid;
    [HideInInspector]
    public int killCount;
    [HideInInspector]
    public float initScale;
    [HideInInspector]
    public float initMass;
    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public bool isDie;
    public PlayerType playerType;
    public bool isOnRing = false;



    public virtual void Start()
    {
        rigid = GetComponent<Rigidbody>();
        initScale = transform.localScale.x;
        initMass = rigid.mass;

    }

    public void ShowCollisionEffect(Vector3 pos,GameObject effect) {

        // The spawned effect is destroyed one second after it appears.
        Destroy(Instantiate(effect, pos, Quaternion.identity),1f);
    }
   
    public void ShowEffect(Color color)
    {
        // A "Line" child is required, and its first child must carry the ParticleSystem.
        // "SpinnerAround" is optional and is skipped when absent.
        Transform trans = transform.Find("Line");
        trans.gameObject.SetActive(true);
       
        SetParticleColor(trans.GetChild(0), color);
        Transform circleAround = transform.Find("SpinnerAround");
        if (circleAround != null) {
            circleAround.gameObject.SetActive(true);
            SetParticleColor(circleAround, color);
        }
    }

    void SetParticleColor(Transform trans,Color color) {
        ParticleSystem.MainModule main = trans.GetComponent<ParticleSystem>().main;
        // Only the RGB values are replaced; the particle system keeps its own start alpha.
        main.startColor = new Color(color.r, color.g, color.b, main.startColor.color.a);
    }
}
