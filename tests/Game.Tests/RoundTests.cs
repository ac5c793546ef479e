using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : SceneTest
{
    /// <summary>
    /// Holds the button at the origin for one step, then moves to (dx, dy) for a second step; the
    /// tests read the steering from the velocity left after that second step, e.g. (10, 0) on the
    /// ring gives (5, 0, 0).
    /// </summary>
    static void Drag(float dx, float dy)
    {
        Input.mousePosition = Vector3.zero;
        Input.buttonDown = true;
        Host.Step(0.05f);
        Input.mousePosition = new Vector3(dx, dy, 0);
        Host.Step(0.05f);
    }

    /// <summary>
    /// Only top gets the message, with the contact point at the midpoint of the two positions;
    /// other hears nothing unless a second call is made for it.
    /// </summary>
    static void Hit(GameObject top, GameObject other) =>
        top.SendMessage("OnCollisionEnter", new Collision(other, (top.transform.position + other.transform.position) * 0.5f));

    /// <summary>
    /// Sends the wall's collider as a trigger exit, which these tests treat as that top being out
    /// of play.
    /// </summary>
    static void LeaveWall(GameObject top) => top.SendMessage("OnTriggerExit", Players.wall.GetComponent<Collider>());

    /// <summary>
    /// A collision with the ground at the origin; for the human the tests expect this to end the
    /// round as a loss.
    /// </summary>
    static void Fall(GameObject top) => top.SendMessage("OnCollisionEnter", new Collision(DemoScene.ground, Vector3.zero));

    [Fact]
    public void StartShowsRobotsOneByOneThenLaunchesEveryTop()
    {
        StartRound();
        // One step after Start, only the first robot is shown and the human has not been launched
        // yet.
        Run(0.05f);
        Assert.Equal(1, Players.robots.Count(r => r.activeSelf));
        Assert.Equal(Vector3.zero, Human.GetComponent<Rigidbody>().velocity);
        // After the camera's tween time, every robot has been shown and every top launched.
        Run(Singleton<CameraFollowTarget>.Instance.tweenTime);
        string[] names = Players.robots.Select(r => r.GetComponent<Player>().playerName).ToArray();
        Assert.Equal(3, names.Distinct().Count());
        // The follow UI lists the human's default name first, then one text per robot in robot
        // order.
        Assert.Equal(new[] { "Player" }.Concat(names), Singleton<UIFollowManager>.Instance.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.All(Singleton<UIFollowManager>.Instance.GetComponentsInChildren<Image>(), flag => Assert.Contains(flag.sprite, Players.flags));
        // Four distinct Down colours, so no two tops share one.
        Assert.Equal(4, Players.playerList.Select(p => Down(p).material.color).Distinct().Count());
        // Every launch speed equals initForce to three decimals, whatever its direction.
        Assert.All(Players.playerList, p => Assert.Equal(Players.initForce, p.GetComponent<Rigidbody>().velocity.magnitude, 3));
    }

    [Fact]
    public void SavedTopAndNameAreRestored()
    {
        // Written before the rebuild so the scene reads them while loading; index 4 picks the
        // fifth face.
        PlayerPrefs.SetInt(Const.PlayerPrefsSpinnerIndex, 4);
        PlayerPrefs.SetString(Const.PlayerPrefsName, "Ann");
        DemoScene.Build();
        StartRound();
        Assert.Same(Players.spinnerFaces[4], Face(Human));
        Color down = Down(Human).material.color;
        Color effect = Human.transform.Find("Line").GetChild(0).GetComponent<ParticleSystem>().main.startColor.color;
        // The trail's start colour is the Down colour built from RGB only, so alpha comes from the
        // Color constructor's default.
        Assert.Equal(new Color(down.r, down.g, down.b), effect);
        Assert.Equal("Ann", Text(Singleton<UIFollowManager>.Instance.transform.GetChild(0).Find("Name")));
    }

    [Fact]
    public void DragSteersTheHumanOnlyDuringTheRound()
    {
        Run(0.05f);
        Rigidbody body = Human.GetComponent<Rigidbody>();
        // Before Start is pressed, a drag leaves the human still.
        Drag(10, 0);
        Assert.Equal(Vector3.zero, body.velocity);
        DemoScene.startButton.Press();
        // Touching the ring puts the human on it; there a drag of 10 along x gives (5, 0, 0) and a
        // drag of 0.1 gives nothing.
        Human.SendMessage("OnCollisionEnter", new Collision(DemoScene.ring, Vector3.zero));
        Drag(10, 0);
        Assert.Equal(new Vector3(5, 0, 0), body.velocity);
        Drag(0.1f, 0);
        Assert.Equal(Vector3.zero, body.velocity);
        // Off the ring, a drag of 10 along y maps to (0, -5, 5).
        Human.SendMessage("OnCollisionExit", new Collision(DemoScene.ring, Vector3.zero));
        Drag(0, 10);
        Assert.Equal(new Vector3(0, -5, 5), body.velocity);
        // Once the human has left the wall, drags stop steering and the velocity stays as it was.
        LeaveWall(Human);
        Drag(10, 0);
        Assert.Equal(new Vector3(0, -5, 5), body.velocity);
    }

    [Fact]
    public void RobotWaitsNavWaitThenChasesATarget()
    {
        StartRound();
        PlayerAutoMove robot = Players.robots[0].GetComponent<PlayerAutoMove>();
        // For the first second the robot's navigation stays off; by 3.5 s it is on.
        Run(1f);
        Assert.False(robot.nav.enabled);
        Run(2.5f);
        Assert.True(robot.nav.enabled);
        // The target is either a top's position or one of the randomPos points.
        Assert.Contains(robot.nav.destination, Players.playerList.Select(p => p.transform.position).Concat(Players.randomPos.Select(p => p.position)));
    }

    [Fact]
    public void TopOnTopCollisionPushesShakesAndLocksSteering()
    {
        StartRound();
        Rigidbody body = Human.GetComponent<Rigidbody>();
        // Only the human's handler runs: its speed becomes selfForce with negative z, and it
        // vibrates once and records robot 0 as its last hit.
        Hit(Human, Players.robots[0]);
        Assert.Equal(Players.selfForce, body.velocity.magnitude, 3);
        Assert.True(body.velocity.z < 0);
        Assert.Equal(1, Handheld.vibrations);
        Assert.Same(Players.robots[0], Human.GetComponent<Player>().collisionGO);
        // Right after the hit, steering is locked; 0.4 s later a drag of 10 along x steers again,
        // to (5, -5, 0).
        Drag(10, 0);
        Assert.Equal(Vector3.zero, body.velocity);
        Run(0.4f);
        Drag(10, 0);
        Assert.Equal(new Vector3(5, -5, 0), body.velocity);
    }

    [Fact]
    public void RobotLeavingTheWallIsOutAndCreditsItsLastHitter()
    {
        StartRound();
        // Runs long enough for the robots' navigation to be on, so the hit can be seen switching
        // it off.
        Run(5f);
        GameObject[] robots = Players.robots;
        Player human = Human.GetComponent<Player>();
        Vector3 before = Human.GetComponent<Rigidbody>().velocity;
        // The message goes only to the robot, yet the human's velocity changes too, so the robot's
        // handler moves both.
        Hit(robots[0], Human);
        Assert.False(robots[0].GetComponent<PlayerAutoMove>().nav.enabled);
        Assert.NotEqual(before, Human.GetComponent<Rigidbody>().velocity);
        // Leaving the wall after that hit credits the human: score 2, scale up 0.1, mass up 0.5,
        // one coin and a "+1" popup.
        LeaveWall(robots[0]);
        Assert.DoesNotContain(robots[0], Players.playerList);
        Assert.Equal("1", Singleton<UIEvent>.Instance.killNumTxt.text);
        Assert.False(robots[0].transform.GetComponentInChildren<Animator>().enabled);
        Assert.Equal(2, human.score);
        Assert.Equal(human.initScale + 0.1f, Human.transform.localScale.x, 4);
        Assert.Equal(human.initMass + 0.5f, Human.GetComponent<Rigidbody>().mass, 4);
        Assert.Equal(1, Data.coin);
        Assert.Equal("+1", Singleton<UIEvent>.Instance.addScoreTxt.text);
        // After its fall, the out robot has lost its Rigidbody and Collider.
        Fall(robots[0]);
        Assert.Null(robots[0].GetComponent<Rigidbody>());
        Assert.Null(robots[0].GetComponent<Collider>());

        // A robot's kill raises that robot's score but adds no coin, so coins stay at 1.
        Hit(robots[1], robots[2]);
        LeaveWall(robots[1]);
        Assert.Equal(2, robots[2].GetComponent<Player>().score);
        Assert.Equal(1, Data.coin);
    }

    [Fact]
    public void LastRobotOutIsAWinAndTheRoundEndsOnce()
    {
        StartRound();
        Run(2.1f);
        // All robots leave with no hitter, which ends the round as a win.
        foreach (GameObject robot in Players.robots) LeaveWall(robot);
        Assert.Equal(GameState.Over, Singleton<GameManager>.Instance.gameState);
        Assert.True(PlayerController.Instance.crown.activeSelf);
        Assert.Same(Human.transform.GetComponentInChildren<Animator>().transform, PlayerController.Instance.crown.transform.parent);
        // A fall after the round is over must not change the result: the rebuilt save shows 10
        // coins, level 2 and one win.
        Fall(Human);
        DemoScene.Build();
        Assert.Equal((10, 2, 1), (Data.coin, Data.level, Data.winCount));
    }

    [Fact]
    public void HumanOnTheGroundIsALoss()
    {
        StartRound();
        Run(2.1f);
        Fall(Human);
        Assert.Equal(GameState.Over, Singleton<GameManager>.Instance.gameState);
        Assert.DoesNotContain(Human, Players.playerList);
        Assert.False(PlayerController.Instance.crown.activeSelf);
        // A loss still gives 10 coins and level 2, but adds no win.
        DemoScene.Build();
        Assert.Equal((10, 2, 0), (Data.coin, Data.level, Data.winCount));
    }

    [Fact]
    public void RandomTopIsAlwaysAnUnlockedOne()
    {
        // Read against the expected set, purchase flags "101" mark tops 0 and 2 as bought, and
        // level 2 unlocks top 3; 30 presses give a locked pick many chances to show.
        PlayerPrefs.SetString(Const.purchasing, "101");
        PlayerPrefs.SetInt(Const.PlayerPrefsLevel, 2);
        DemoScene.Build();
        DemoScene.shopButton.Press();
        for (int i = 0; i < 30; i++)
        {
            DemoScene.randomButton.Press();
            Assert.Contains(Players.spinnerFaces.IndexOf(Face(Human)), new[] { 0, 2, 3 });
        }
    }

    [Fact]
    public void RingTakesOneRingColourAndOneBorderColour()
    {
        Run(0.05f);
        Ring ring = DemoScene.ring.GetComponent<Ring>();
        Color colour = DemoScene.ring.GetComponent<Renderer>().material.color;
        // Every renderer under the ring shares one colour from RingColors, and every border sprite
        // shares one colour from borderColors.
        Assert.Contains(colour, ring.RingColors);
        Assert.All(DemoScene.ring.transform.GetComponentsInChildren<Renderer>(), r => Assert.Equal(colour, r.material.color));
        Assert.Contains(ring.borderSprites[0].color, ring.borderColors);
        Assert.All(ring.borderSprites, s => Assert.Equal(ring.borderSprites[0].color, s.color));
    }

    [Fact]
    public void VideoButtonLogs()
    {
        // Console output goes to a StringWriter and is restored before asserting, so later tests
        // write to the real console.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        DemoScene.videoButton.Press();
        Console.SetOut(console);
        Assert.Equal("testVideo", log.ToString().Trim());
    }
}
