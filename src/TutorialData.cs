using UnityEngine;

public class TutorialData : ScriptableObject
{
    public enum TutorialType { Aim, Risky, Cancel }

    public TutorialType Type;
}
