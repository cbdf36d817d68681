using UnityEngine;

/// <summary>
/// The main screen. It registers itself when it wakes, so that the guide can reach it.
/// </summary>
public class main : MonoBehaviour
{
    public static main instance;
    public GameObject chatPanel;
    public GameObject hero;
    public GameObject indexPanel;

    void Awake()
    {
        instance = this;
    }

    public void hideHero()
    {
        hero.SetActive(false);
    }

    /// <summary>
    /// True while the main screen is up.
    /// </summary>
    public bool canShowGuide()
    {
        return gameObject.activeInHierarchy;
    }

    public void showIndexPanel()
    {
        indexPanel.SetActive(true);
    }
}
