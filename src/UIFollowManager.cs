using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name labels over the tops. labelPrefab has a Name text and a Flag image.
/// </summary>
public class UIFollowManager : Singleton<UIFollowManager>
{
    public GameObject labelPrefab;
    public Vector3 offset;
    Dictionary<Transform, Transform> targets = new Dictionary<Transform, Transform>();

    public void UIInit(GameObject target, string name)
    {
        GameObject label = Instantiate(labelPrefab, transform);
        label.transform.Find("Name").GetComponent<Text>().text = name;
        label.transform.Find("Flag").GetComponent<Image>().sprite = Singleton<PlayerManager>.Instance.RandomSprite();
        targets[label.transform] = target.transform;
    }

    void Update()
    {
        foreach (var item in targets)
        {
            item.Key.position = item.Value.position + offset;
        }
    }
}
