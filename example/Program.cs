// The start: plays the host's part on the scene in Scene.cs (frames, the player's presses and drags, and the
// physics messages) through a round and the shop, and prints what the game shows.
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
Console.WriteLine("Human launched at " + human.GetComponent<Rigidbody>().velocity);

human.SendMessage("OnCollisionEnter", new Collision(DemoScene.ring, human.transform.position));
Input.mousePosition = new Vector3(100, 100, 0);
Input.buttonDown = true;
Run(0.1f);
Input.mousePosition = new Vector3(100, 160, 0);
Run(0.1f);
Input.buttonUp = true;
Console.WriteLine("Dragged up: human velocity " + human.GetComponent<Rigidbody>().velocity);
Run(3f);

// Physics as it would go: the human rams each robot, and each robot leaves the wall and lands on the ground.
foreach (GameObject robot in players.robots)
{
    Vector3 contact = (robot.transform.position + human.transform.position) * 0.5f;
    human.SendMessage("OnCollisionEnter", new Collision(robot, contact));
    robot.SendMessage("OnCollisionEnter", new Collision(human, contact));
    robot.SendMessage("OnTriggerExit", players.wall.GetComponent<Collider>());
    robot.SendMessage("OnCollisionEnter", new Collision(DemoScene.ground, robot.transform.position));
    Console.WriteLine($"{robot.GetComponent<Player>().playerName} is out; out count {Singleton<UIEvent>.Instance.killNumTxt.text}, shown {Singleton<UIEvent>.Instance.addScoreTxt.text}");
    Run(1f);
}
Player player = human.GetComponent<Player>();
Console.WriteLine($"Round over: {Singleton<GameManager>.Instance.gameState}, crown {PlayerController.Instance.crown.activeSelf}, score {player.score}, scale {player.transform.localScale.x:F1}");
Console.WriteLine($"Coins {data.coin}, level {data.level}, wins {data.winCount}");

DemoScene.shopButton.Press();
Text unlocked = Singleton<PanelShop>.Instance.unlockTxt.GetComponent<Text>();
Console.WriteLine("Shop open: unlocked " + unlocked.text);
Transform buttons = Singleton<UIEvent>.Instance.btnParent;
buttons.GetChild(4).GetComponent<Button>().Press();
Console.WriteLine($"Locked level top: {DemoScene.Box("TxtCplt").GetComponent<Text>().text}, {DemoScene.Box("TxtCrtAndCplt").GetComponent<Text>().text}");
DemoScene.Box("Btn_Close").GetComponent<Button>().Press();
buttons.GetChild(1).GetComponent<Button>().Press();
Console.WriteLine("Locked coin top: price " + DemoScene.Box("Btn_Buy/Text").GetComponent<Text>().text);
DemoScene.Box("Btn_Buy").GetComponent<Button>().Press();
Console.WriteLine($"Bought: coins {data.coin}, unlocked {unlocked.text}, current top {PlayerPrefs.GetInt(Const.PlayerPrefsSpninnerIndex)}");
buttons.GetChild(3).GetComponent<Button>().Press();
Console.WriteLine("Tapped unlocked level top: current top " + PlayerPrefs.GetInt(Const.PlayerPrefsSpninnerIndex));

static void Run(float seconds)
{
    for (float t = 0; t < seconds; t += 0.05f) Host.Step(0.05f);
}
