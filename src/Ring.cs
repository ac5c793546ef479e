/*
 * On Start, picks one random color for every renderer material under the ring and another for the
 * listed border sprites.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
    public Color[] RingColors;
    public Color[] borderColors;
    public SpriteRenderer[] borderSprites;
    void Start()
    {
        // This includes the ring's own renderer and any SpriteRenderer children. Border sprites
        // found here get the ring color first, then the border color below.
        Renderer[] renders = transform.GetComponentsInChildren<Renderer>();
        Color ringColor = RandomColor(RingColors);
        Color borderColor = RandomColor(borderColors);
        foreach (var render in renders)
        {
            render.material.color = ringColor;
        }
        foreach (var item in borderSprites)
        {
            item.color = borderColor;
        }

    }

    Color RandomColor(Color[] colors)
    {
        int r = Random.Range(0, colors.Length);
        return colors[r];
    }



}
