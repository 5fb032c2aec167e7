/*
 * Tracks progress through an ordered list of trigger volumes and fires a cheat once every one has
 * been entered in order. Each CheatTrigger reports to OnTriggerEntered. The index moves on only
 * when the reported trigger is the expected next one, and a wrong trigger keeps progress rather
 * than resetting it. UIMode asks for confirmation through a popup, while RevealSecret plays a
 * sound, flashes and enables SecretToActivate.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class CheatEnabler : MonoBehaviour 
{
    public enum ECheatType { UIMode, RevealSecret }

    public ECheatType CheatType;

    public List<CheatTrigger> Sequence = new List<CheatTrigger>();

    /// <summary>
    /// Position of the next expected trigger. It is never reset, so once it reaches Sequence.Count
    /// later entries are ignored and the cheat completes only once.
    /// </summary>
    private int _currentSequenceIdx = 0;

    [SoundGroup]
    public string ActivateSound;
    public GameObject SecretToActivate;

    public void OnTriggerEntered(CheatTrigger Trigger)
    {
        if (_currentSequenceIdx < Sequence.Count && Sequence[_currentSequenceIdx] == Trigger)
        {
            // go to next in sequence
            _currentSequenceIdx++;

            // done?
            if (_currentSequenceIdx == Sequence.Count)
            {
                if (CheatType == ECheatType.UIMode)
                {
                    GameUI.Instance.ShowPopupUI(Localization.Get("LOC_Prompt_ToggleUI"), "LOC_ButtonActivate", "LOC_ButtonCancel",
                        onCheatModeActivated);
                }
                else if (CheatType == ECheatType.RevealSecret)
                {
                    MasterAudio.PlaySoundAndForget(ActivateSound);
                    GameUI.Instance.DoSecretFlash();

                    if (SecretToActivate != null)
                    {
                        SecretToActivate.SetActive(true);
                    }
                }
            }
            else if (_currentSequenceIdx < Sequence.Count && CheatType == ECheatType.RevealSecret)
            {
                // flash as we find sequence
                MasterAudio.PlaySoundAndForget(ActivateSound);
                GameUI.Instance.DoSecretFlash();

                // The trigger's own object lists are applied only on intermediate steps; the final
                // trigger's lists are left untouched.
                for (int i = 0; i < Trigger.ObjectsToActivateUponCompletion.Count; i++)
                {
                    Trigger.ObjectsToActivateUponCompletion[i].SetActive(true);
                }

                for (int i = 0; i < Trigger.ObjectsToDeactivateUponCompletion.Count; i++)
                {
                    Trigger.ObjectsToDeactivateUponCompletion[i].SetActive(false);
                }
            }
        }
    }

    private void onCheatModeActivated()
    {
        GameData.ToggleUIModeActivated = true;
    }
}
