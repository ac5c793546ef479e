// The start: the host's part on the scene of Scene.cs (frames, the player's presses and drag, and the physics
// messages) through a round and the shop, printing what the game shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
DemoScene.Build();
PlayerManager players = Singleton<PlayerManager>.Instance;
DataManager data = Singleton<DataManager>.Instance;
GameObject human = players.human;
Run(0.1f);
DemoScene.startButton.Press();
Run(Singleton<CameraFollowTarget>.Instance.tweenTime + 0.1f);
Console.WriteLine("Labels: " + string.Join(", ", Singleton<UIFollowManager>.Instance.GetComponentsInChildren<Text>().Select(t => t.text)));
Console.WriteLine("Human launched: velocity " + human.GetComponent<Rigidbody>().velocity);
human.SendMessage("OnCollisionEnter", new Collision(DemoScene.ring, human.transform.position));
Input.buttonDown = true;
Run(0.1f);
Input.mousePosition = new Vector3(0, 60, 0);
Run(3f);
Console.WriteLine("Dragged up: velocity " + human.GetComponent<Rigidbody>().velocity);

// As physics would go: the human rams each robot, which leaves the wall and lands on the ground.
foreach (GameObject robot in players.robots)
{
    Vector3 contact = (robot.transform.position + human.transform.position) * 0.5f;
    human.SendMessage("OnCollisionEnter", new Collision(robot, contact));
    robot.SendMessage("OnCollisionEnter", new Collision(human, contact));
    robot.SendMessage("OnTriggerExit", players.wall.GetComponent<Collider>());
    robot.SendMessage("OnCollisionEnter", new Collision(DemoScene.ground, robot.transform.position));
    Console.WriteLine($"{robot.GetComponent<Player>().playerName} is out: {Show(Singleton<UIEvent>.Instance.killNumTxt)} out, {Show(Singleton<UIEvent>.Instance.addScoreTxt)}");
}
Console.WriteLine($"Round {Singleton<GameManager>.Instance.gameState}: crown {PlayerController.Instance.crown.activeSelf}, score {human.GetComponent<Player>().score}, coins {data.coin}, level {data.level}, wins {data.winCount}");

DemoScene.shopButton.Press();
Transform buttons = Singleton<UIEvent>.Instance.btnParent;
Console.WriteLine("Shop: unlocked " + Show(Singleton<PanelShop>.Instance.unlockTxt.transform));
buttons.GetChild(4).GetComponent<Button>().Press();
Console.WriteLine($"Level top: {Show(DemoScene.Box("TxtCplt"))}, {Show(DemoScene.Box("TxtCrtAndCplt"))}");
DemoScene.Box("Btn_Close").GetComponent<Button>().Press();
buttons.GetChild(1).GetComponent<Button>().Press();
Console.WriteLine("Coin top: price " + Show(DemoScene.Box("Btn_Buy/Text")));
DemoScene.Box("Btn_Buy").GetComponent<Button>().Press();
Console.WriteLine($"Bought: coins {data.coin}, unlocked {Show(Singleton<PanelShop>.Instance.unlockTxt.transform)}, top {PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex)}");
buttons.GetChild(3).GetComponent<Button>().Press();
Console.WriteLine("Unlocked level top tapped: top " + PlayerPrefs.GetInt(Const.PlayerPrefsSpinnerIndex));

static string Show(Component text) => text.GetComponent<Text>().text;

static void Run(float seconds)
{
    for (float t = 0; t < seconds; t += 0.05f) Host.Step(0.05f);
}
