/*
 * A ScriptableObject type whose only member is the quality-level enum.
 */
using UnityEngine;

public class QualitySettingData : ScriptableObject
{
    public enum Setting { Low, Medium, High }
}
