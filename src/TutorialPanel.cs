using UnityEngine;

public enum EInGameTutorial
{
    EraseInk = 1
}

/// <summary>An in-game tutorial panel: while it is open the tutorial is on, from its first phase.</summary>
public class TutorialPanel : MonoBehaviour
{
    public static int TutorialPhase;
    public int startPhase;

    void Start()
    {
        TutorialPhase = startPhase;
        GameEngine.bTutorial = true;
    }

    public void NextTutorial()
    {
        TutorialPhase++;
        Debug.Log("Tutorial phase " + TutorialPhase);
    }
}
