/*
 * Sets up and coordinates all tops in a round. Awake gathers the robots and the human by tag into
 * playerList and hides the robots. InitPlayer labels the human, reveals the robots one by one over
 * the camera tween, then launches every top toward the ring center. SetSpinner builds each top's
 * spinner model with a random face color. AddScore grows the top that knocks another out by the
 * victim's score, and pays coins when that top is the human.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : Singleton<PlayerManager>
{

    /// <summary>
    /// Live tops. Entries are removed on elimination, and robots draw chase targets from this list.
    /// </summary>
    public List<GameObject> playerList;
    /// <summary>
    /// Added to scale and mass for each point above 1 in AddScore.
    /// </summary>
    public float m_addScale;
    public float m_addMass;
    public GameObject collisionEffect;
    [HideInInspector]
    public List<string> nameList;
    public GameObject spinnerPrefab;
    public List<Sprite> flags;
    public List<Sprite> spinnerFaces;
    public List<Color> spinnerDownColors;
    public List<Transform> randomPos;
    public GameObject[] robots;
    [HideInInspector]
    public GameObject human;
    public Transform RingCenter;
    public int initForce;
    int shownRobotCount = 0;
    /// <summary>
    /// Index of the last color chosen by RandomSpinnerColor. ShowRobot removes that color before
    /// picking the next, so each pick is taken away from later robots. Shown robots therefore need
    /// fewer entries than spinnerDownColors holds.
    /// </summary>
    int colorIndex;
    public int addCoin = 10;
    public int enermyForce;
    public int selfForce;
    public GameObject wall;

    protected override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = 60;
        // Names are drawn without replacement by RandomName, so there can be at most as many
        // robots as names.
        nameList = new List<string> { "Aaron", "Abbott", "Adair", "Adam", "Addison", "Adrian", "Ahern", "Alan", "Albert", "Baird", "Baldwin", "Bancroft", "Bard", "Barlow", "Barnett", "Baron", "Barret", "Barry", "Caesar", "Calvin", "Carey", "Carl", "Carr", "Carter", "Cash", "Cecil", "Cedric", "Duke", "Duncan", "Dunn", "Dwight", "Dylan", "Edmund", "Eli", "Ellis", "Emmanuel", "Ernest", "Fabian", "Felix", "Ferdinand", "Fitch", "Gabriel", "Gale", "Gary", "Gavin", "Hale", "Haley", "Hamiltion", "Hardy", "Harlan", "Ian", "Ingemar", "Ingram", "Ira", "Jerry", "Jesse", "Jim", "Jo", "John", "Kevin", "Kim", "King", "Kirk", "Kyle", "Les", "Lester", "Levi", "Lewis", "Lionel", "Lou", "Louis", "Mage", "Malcolm", "Mandel", "Nat", "Nathan", "Nathaniel", "Neil", "Nelson", "Ogden", "Oliver", "Omar", "Orville", "Osborn", "Oscar", "Jake", "Lisa", "Mom" };
        InitPlayerList();


    }

    void Start()
    {
        // Start runs after every Awake, so addCoin is scaled once by the multiplier, e.g. 10 × 2 =
        // 20.
        addCoin = addCoin * Singleton<GameManager>.Instance.coinMultiple;

    }
    /// <summary>
    /// Walks the coin, level and win button lists in that order with one running index. Their order
    /// must match spinnerFaces from position 0. It picks one unlocked face at random and maps it
    /// back with IndexOf. At least one button must be unlocked, or list[r] throws.
    /// </summary>
    public void RandomSpinner()
    {
        int index = 0;
        List<Sprite> list = new List<Sprite>();
        foreach (var item in Singleton<UIEvent>.Instance.coinSpinners)
        {
            if (item.GetComponent<SpinnerBtn>().isUnlock)
            {
                list.Add(spinnerFaces[index]);
            }
            index++;
        }
        foreach (var item in Singleton<UIEvent>.Instance.levelSpinners)
        {
            if (item.GetComponent<SpinnerBtn>().isUnlock)
            {
                list.Add(spinnerFaces[index]);
            }
            index++;
        }

        foreach (var item in Singleton<UIEvent>.Instance.winSpinners)
        {
            if (item.GetComponent<SpinnerBtn>().isUnlock)
            {
                list.Add(spinnerFaces[index]);
            }
            index++;
        }

        int r = Random.Range(0, list.Count);

        SetSpinner(human.transform, spinnerFaces.IndexOf(list[r]));

    }


    void RandomSpinnerColor(GameObject spinner)
    {
        int r = Random.Range(0, spinnerDownColors.Count);
        colorIndex = r;
        // The model needs a "Group01/Down" renderer. Reading .material gives that renderer its own
        // material instance, so only this model's color changes.
        spinner.transform.Find("Group01/Down").GetComponent<Renderer>().material.color = spinnerDownColors[r];
        // The spinner's parent must have a Player component to show the matching effect color.
        spinner.transform.parent.GetComponent<Player>().ShowEffect(spinnerDownColors[r]);
    }

    void InitPlayerList()
    {
        // FindGameObjectsWithTag only finds active objects, so the robots must be active when this
        // Awake runs. They are hidden here, and the human is added last.
        robots = GameObject.FindGameObjectsWithTag(Const.RobotTag);
        human = GameObject.FindWithTag(Const.HumanTag);
        foreach (var item in robots)
        {
            playerList.Add(item);
            item.SetActive(false);
        }
        playerList.Add(human);
    }
    public void InitPlayer()
    {

        if (PlayerPrefs.HasKey(Const.PlayerPrefsName))
        {
            Singleton<UIFollowManager>.Instance.UIInit(human, PlayerPrefs.GetString(Const.PlayerPrefsName));
        }
        else
        {
            Singleton<UIFollowManager>.Instance.UIInit(human,  LocalizationManager.GetInstance.GetValue("Player") ); 
        }
        // The reveal interval is tweenTime / playerList.Count. With tweenTime 3 and 4 robots plus
        // the human, a robot appears every 0.6 s starting at 0, so all four are shown by 1.8 s,
        // before the launch at 3 s.
        InvokeRepeating("ShowRobot", 0, Singleton<CameraFollowTarget>.Instance.tweenTime / playerList.Count);
        Invoke("SpinnerStart", Singleton<CameraFollowTarget>.Instance.tweenTime);

    }







    void ShowRobot()
    {
        if (shownRobotCount > robots.Length)
        {
            return;
        }
        robots[shownRobotCount].SetActive(true);
        // Robots can get any face, locked or not.
        int r = Random.Range(0, spinnerFaces.Count);
        spinnerDownColors.Remove(spinnerDownColors[colorIndex]);
        SetSpinner(robots[shownRobotCount].transform, r);
        robots[shownRobotCount].GetComponent<Player>().playerName = RandomName();
        Singleton<UIFollowManager>.Instance.UIInit(robots[shownRobotCount], robots[shownRobotCount].GetComponent<Player>().playerName);
        shownRobotCount++;
        if (shownRobotCount == robots.Length)
        {
            // Reveals stop once every robot is shown.
            CancelInvoke("ShowRobot");
        }
    }


    /// <summary>
    /// Turns physics on for every top in playerList and gives each an initial push toward the ring.
    /// </summary>
    void SpinnerStart()
    {
        foreach (var item in playerList)
        {

            item.GetComponent<Rigidbody>().isKinematic = false;
            AddForce(item.GetComponent<Rigidbody>(), initForce);
        }
    }

    /// <summary>
    /// Replaces the model found as the first Animator among the parent's children. spinnerPrefab
    /// must contain "Sprite" with a SpriteRenderer and "Group01/Down".
    /// </summary>
    public void SetSpinner(Transform parent, int index)
    {
     Animator  anim = parent.GetComponentInChildren<Animator>();
        if (anim != null)
        {
            Destroy(anim.gameObject);
        }
                GameObject go = Instantiate(spinnerPrefab, parent);
                go.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite = spinnerFaces[index];
                RandomSpinnerColor(go);



    }



    /// <summary>
    /// Aims at the ring center with up to ±6 units of random jitter on x and z. Example: center
    /// offset (−10, 0, 0) plus jitter (3, 0, −4) gives (−7, 0, −4), which is normalized.
    /// VelocityChange ignores mass, so the speed change equals force.
    /// </summary>
    public void AddForce(Rigidbody rig, int force)
    {

        Vector3 vec = RingCenter.position - rig.transform.position;

        vec.x += Random.Range(-6f, 6f);
        vec.z += Random.Range(-6f, 6f);
        rig.AddForce(Vector3.Normalize(vec) * force, ForceMode.VelocityChange);


    }

    /// <summary>
    /// Forces every robot, including hidden or eliminated ones, to retarget on its next active
    /// frame.
    /// </summary>
    public void ClearTarget()
    {
        foreach (var item in robots)
        {
            item.GetComponent<PlayerAutoMove>().navWait = 0;
        }
    }

    public string RandomName()
    {
        int r = Random.Range(0, nameList.Count);
        string name = nameList[r];
        // Removing the drawn name keeps names unique among robots.
        nameList.Remove(nameList[r]);
        return name;
    }

    public Sprite RandomSprite()
    {

        // Values from flags.Count upward all map to flags[0]. With 4 flags, r runs 0–11 and
        // flags[0] comes up 9 times in 12, each other flag once.
        int r = Random.Range(0, flags.Count * 3);
        if (r >= flags.Count)
        {
            return flags[0];
        }
        else
        {
            return flags[r];
        }

    }
    /// <summary>
    /// The killer gains the victim's (shooter's) score; dead or missing killers get nothing. Scale
    /// is initScale + (score − 1) × m_addScale on all axes. Example: initScale 1, m_addScale 0.1,
    /// score 1 plus a victim worth 3 gives 4, so the scale becomes 1.3. Mass grows the same way
    /// from initMass.
    /// </summary>
    public void AddScore(Player killer, Player shooter)
    {
        if (killer == null || killer.isDie)
        {
            return;
        }
        killer.killCount += 1;
        killer.score += shooter.score;
        Vector3 vec = killer.transform.localScale;
        vec.x = killer.initScale + (killer.score - 1) * m_addScale;
        vec.y = vec.x;
        vec.z = vec.x;
        killer.transform.localScale = vec;
        killer.GetComponent<Rigidbody>().mass = killer.initMass + (killer.score - 1) * m_addMass;


        if (killer.gameObject.tag.Equals(Const.HumanTag))
        {
            Singleton<UIEvent>.Instance.ShowAddScore(shooter.score);
            // For the human, coins are credited now and also added to addCoin, the total
            // GetCoinReward pays out.
            Singleton<DataManager>.Instance.ChangeCoin(shooter.score * Singleton<GameManager>.Instance.coinMultiple);
            addCoin += shooter.score * Singleton<GameManager>.Instance.coinMultiple;
        }



    }

    /// <summary>
    /// Pays the accumulated addCoin in one ChangeCoin call.
    /// </summary>
    public void GetCoinReward() {
        Singleton<DataManager>.Instance.ChangeCoin(addCoin);
    }

}
