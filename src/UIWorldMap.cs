/*
 * Activates itself and only the map whose index matches the given world; an index outside the
 * array leaves every map hidden.
 */
using UnityEngine;

public class UIWorldMap : MonoBehaviour
{
    public GameObject[] maps;

    public void Show(int world)
    {
        gameObject.SetActive(true);

        for (int i = 0; i < maps.Length; i++)
        {
            if (i == world)
            {
                maps[i].SetActive(true);
            }
            else
            {
                maps[i].SetActive(false);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
